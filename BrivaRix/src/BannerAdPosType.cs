/// <summary>
/// Where the banner sits on the play screen.
/// </summary>
public enum BannerAdPosType
{
    None,
    Top,
    Bottom
}
