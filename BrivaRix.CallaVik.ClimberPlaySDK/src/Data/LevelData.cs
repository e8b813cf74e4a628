using UnityEngine;
using System.Collections.Generic;

namespace BrivaRix.CallaVik.ClimberPlaySDK.Data
{
    /// <summary>
    /// 关卡数据
    /// </summary>
    public class LevelData
    {
        #region 参数
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int LevelId = 1;
        /// <summary>
        /// 主题信息
        /// </summary>
        public string ThemeInfo = string.Empty;
        /// <summary>
        /// 初始主题信息
        /// </summary>
        public string InitTheme = string.Empty;
        /// <summary>
        /// 答案
        /// </summary>
        public string Answer = string.Empty;
        /// <summary>
        /// 开始位置
        /// </summary>
        public Vector2Int BeginPos = Vector2Int.zero;
        /// <summary>
        /// 结束位置
        /// </summary>
        public Vector2Int EndPos = Vector2Int.zero;
        /// <summary>
        /// 单词方向
        /// </summary>
        public WordDirection Direction = WordDirection.ToTop;
        /// <summary>
        /// 此关卡中涉及的键盘数据
        /// </summary>
        public List<string> KeyboardList = new List<string>();

        /// <summary>
        /// 候选创建的地图的默认锁住格子
        /// </summary>
        public int DefaultLock = -1;

        #endregion
    }
}
