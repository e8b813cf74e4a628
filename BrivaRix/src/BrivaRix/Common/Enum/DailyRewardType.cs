namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// The picked daily gift box; the value is the index into the daily reward list.
    /// </summary>
    public enum DailyRewardType
    {
        OneType = 0,
        TwoType = 1,
        ThreeType = 2
    }
}
