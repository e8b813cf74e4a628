namespace BrivaRix.UIFramework
{
    /// <summary>
    /// Where the banner sits, as the windows lay out for it. The windows spell the positions both
    /// ways; HiAD, the maker's ad banner, shows at the top (StartUI moves its top bar down for it).
    /// </summary>
    public enum BannerType
    {
        Top = 0,
        TOP = Top,
        HiAD = Top,
        Bottom = 1,
        BOTTOM = Bottom,
        IAP = 2
    }
}
