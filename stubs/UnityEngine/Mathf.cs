// Stand-in for UnityEngine.Mathf: the members the game code uses.
namespace UnityEngine
{
    /// <summary>
    /// Maps each Mathf call onto System.Math or a plain comparison; RoundToInt rounds halves to
    /// even, as Unity does.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static int Abs(int v) => System.Math.Abs(v);
        public static float Abs(float v) => System.Math.Abs(v);
        public static int Clamp(int v, int min, int max) => v < min ? min : (v > max ? max : v);
        public static float Clamp01(float v) => v < 0 ? 0 : (v > 1 ? 1 : v);
        public static float Sin(float v) => (float)System.Math.Sin(v);
        public static int FloorToInt(float v) => (int)System.Math.Floor(v);
        public static int RoundToInt(float v) => (int)System.Math.Round(v, System.MidpointRounding.ToEven);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
    }
}
