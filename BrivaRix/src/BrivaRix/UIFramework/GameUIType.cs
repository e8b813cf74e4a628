namespace BrivaRix.UIFramework
{
    /// <summary>
    /// The screen flow of the game, field 3 of the game config as a number: start screen, pack
    /// screen and levels, or start screen and levels.
    /// </summary>
    public enum GameUIType
    {
        STARTUI_PACKUI_LEVELUI = 1,
        STARTUI_LEVELUI = 2
    }
}
