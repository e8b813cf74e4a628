namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// State of the level being played.
    /// </summary>
    public enum GameStateType
    {
        None,
        Finsih
    }
}
