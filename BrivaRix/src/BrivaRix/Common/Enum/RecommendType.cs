namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Badge of a shop item; parsed from field 5 of an IAP var_name.
    /// </summary>
    public enum RecommendType
    {
        None = 0,
        RT_HOT = 1,
        RT_ALMOST_END = 2
    }
}
