namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Place that may offer a rewarded video; the numbers are the ids of RVPartEnableConfig.
    /// </summary>
    public enum RVPartType
    {
        LevelComplete = 1,
        LastLevelComplete = 2,
        ShopComplete = 3,
        Turntable = 4,
        Win = 5,
        Lose = 6
    }
}
