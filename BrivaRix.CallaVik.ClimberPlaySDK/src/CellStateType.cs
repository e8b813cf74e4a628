namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 格子类型: which level a cell belongs to.
    /// </summary>
    public enum CellStateType
    {
        /// <summary>A later level: no letters shown.</summary>
        WordUnPlay = 0,
        /// <summary>The level being played.</summary>
        WordPlaying = 1,
        /// <summary>An earlier level: its letters shown.</summary>
        WordFinish = 2,
    }
}
