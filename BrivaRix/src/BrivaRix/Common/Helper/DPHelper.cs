using UnityEngine;

namespace BrivaRix.Common.Helper
{
    /// <summary>
    /// Screen sizes in density-independent pixels (dp): one dp is one pixel on a 160 dpi screen.
    /// </summary>
    public static class DPHelper
    {
        private const float BannerHeightDp = 50f;
        private const float BaseDpi = 160f;

        /// <summary>
        /// The height of a 50 dp banner in the screen's pixels; on a 480 dpi screen this is 150.
        /// </summary>
        public static float GetBannerHeightPixel()
        {
            return BannerHeightDp * Screen.dpi / BaseDpi;
        }
    }
}
