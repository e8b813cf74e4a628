// Stand-in for UnityEngine.Screen: a fixed portrait screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;

        /// <summary>A density-3 (xxhdpi) screen.</summary>
        public static float dpi => 480f;

        /// <summary>The whole screen.</summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
}
