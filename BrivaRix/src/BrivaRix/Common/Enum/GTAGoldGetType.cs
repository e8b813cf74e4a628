namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Where granted coins or items came from; sent to analytics as the item source.
    /// </summary>
    public enum GTAGoldGetType
    {
        ForIAP = 1,
        LevelWin = 2,
        LevelWinWithAd = 3,
        ChapterReward = 4,
        DailyReward = 5,
        DailyReward_Watch = 6,
        RewardAD = 7,
        FreeCoinsFromShop = 8,
        FreeCoinsFromTurntable = 9,
        FBLiked_AddCoin = 10,
        STGT_RV = 11,
        STGT_BAO_DAN_CI = 12
    }
}
