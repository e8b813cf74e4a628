namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Ad format of a GameAdConfig entry; the numbers are the first part of "type_startLevel_cd".
    /// </summary>
    public enum AdsType
    {
        Banner = 1,
        Insert = 3,
        Reward = 4
    }
}
