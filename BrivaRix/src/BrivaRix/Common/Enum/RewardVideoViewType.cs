namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Screen asking for a rewarded video; AdsController turns the RV names into placements, and
    /// the screens use the other names of the same placement.
    /// </summary>
    public enum RewardVideoViewType
    {
        RVPlay = 1,
        CollectGold = RVPlay,
        RVDaily = 2,
        ExtraReward = RVDaily,
        RVShop = 3,
        FreeCoinsFromShop = RVShop,
        RVTruntable = 4,
        FreeCoinsFromTurntable = RVTruntable,
        RVLevelEnd = 5,
        Win = RVLevelEnd
    }
}
