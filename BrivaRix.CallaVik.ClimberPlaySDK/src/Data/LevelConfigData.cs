namespace BrivaRix.CallaVik.ClimberPlaySDK.Data
{
    /// <summary>
    /// This is the raw per-level record read from JSON. The dictionary key, not the LevelId field,
    /// becomes the level id.
    /// </summary>
    public class LevelConfigData
    {
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int LevelId = 1;
        /// <summary>
        /// 主题信息
        /// </summary>
        public string ThemeInfo = string.Empty;
        /// <summary>
        /// This is the theme shown before a clue is used.
        /// </summary>
        public string InitTheme = string.Empty;
        /// <summary>
        /// 答案
        /// </summary>
        public string Answer = string.Empty;
        /// <summary>
        /// 开始位置X
        /// </summary>
        public int BeginPosX = 0;
        /// <summary>
        /// 开始位置Y
        /// </summary>
        public int BeginPosY = 0;
        /// <summary>
        /// 单词方向
        /// </summary>
        public int Direction = 0;
        /// <summary>
        /// 默认指向格子
        /// </summary>
        public int DefaultLock = -1;

        #region  键盘
        /// <summary>
        /// 键盘长度
        /// </summary>
        public int KeyboardLen = 12;
        /// <summary>
        /// 固定的键盘字母，以|分隔
        /// </summary>
        public string KeyboardPinMap = string.Empty;

        /// <summary>
        /// 可选的可能的字母信息
        /// </summary>
        public string KeyboardCouldWord = string.Empty;
        #endregion

    }


}
