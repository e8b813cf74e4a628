namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 格子中保存的字母状态: what a cell of the level being played holds.
    /// </summary>
    public enum CellPlayStateType
    {
        /// <summary>No letter yet.</summary>
        WordPlayEmpty = 0,
        /// <summary>A letter the player typed; a tap takes it back.</summary>
        WordPlayFull = 1,
        /// <summary>A pinned or hinted letter; it stays.</summary>
        WordPin = 2,
    }
}
