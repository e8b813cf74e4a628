namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 按键状态: the state of one keyboard key.
    /// </summary>
    public enum KeyboardStateType
    {
        /// <summary>Free to tap.</summary>
        Normal = 0,
        /// <summary>Its letter is in a cell the player typed.</summary>
        Choose = 1,
        /// <summary>Its letter is in a pinned or hinted cell.</summary>
        PinCell = 2,
        /// <summary>Taken off the keyboard as a decoy.</summary>
        Discard = 3,
    }
}
