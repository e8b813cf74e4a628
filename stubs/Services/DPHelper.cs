// Stand-in for the maker's device helper: a 50 dp banner on a fixed density-3 screen.
namespace BrivaRix.Common.Helper
{
    public static class DPHelper
    {
        private const float BannerHeightDp = 50f;
        private const float Density = 3f;

        public static float GetBannerHeightPixel()
        {
            return BannerHeightDp * Density;
        }
    }
}
