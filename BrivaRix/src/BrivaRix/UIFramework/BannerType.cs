namespace BrivaRix.UIFramework
{
    /// <summary>
    /// Where the banner sits, as the windows lay out for it. The maker's ad banner shows at the top
    /// (StartUI moves its top bar down for it).
    /// </summary>
    public enum BannerType
    {
        Top = 0,
        Bottom = 1,
        IAP = 2
    }
}
