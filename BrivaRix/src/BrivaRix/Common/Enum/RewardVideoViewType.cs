namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Screen asking for a rewarded video; AdsController turns each into its placement.
    /// </summary>
    public enum RewardVideoViewType
    {
        RVPlay = 1,
        RVDaily = 2,
        RVShop = 3,
        RVTruntable = 4,
        RVLevelEnd = 5
    }
}
