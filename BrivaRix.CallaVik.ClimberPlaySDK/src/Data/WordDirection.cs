namespace BrivaRix.CallaVik.ClimberPlaySDK.Data
{
    /// <summary>
    /// 单词方向: the way a word runs from BeginPos. The numbers are the config's "Direction" field
    /// (0 y up, 1 y down, 2 x left, 3 x right).
    /// </summary>
    public enum WordDirection
    {
        ToTop = 0,
        ToBottom = 1,
        ToLeft = 2,
        ToRight = 3,
    }
}
