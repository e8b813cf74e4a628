// Stand-in for UnityEngine.Screen: a fixed portrait screen, settable by the host or a test.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        /// <summary>A density-3 (xxhdpi) screen.</summary>
        public static float dpi => 480f;

        private static Rect? safe;

        /// <summary>The whole screen unless set.</summary>
        public static Rect safeArea
        {
            get => safe ?? new Rect(0, 0, width, height);
            set => safe = value;
        }
    }
}
