namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Layout of the level-complete window; Single is the default.
    /// </summary>
    public enum LevelCompleteUIType
    {
        Single,
        Multi,
        Anagram
    }
}
