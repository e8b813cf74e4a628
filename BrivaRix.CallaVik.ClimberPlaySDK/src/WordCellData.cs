/*
 * Holds one map cell: the word and level it belongs to, its grid position, its cell and play
 * states, and the keyboard key that filled it, which starts at -1.
 */
using UnityEngine;
namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 地图编辑时候使用的数据结构
    /// </summary>
    public class WordCellData
    {
        #region 参数
        /// <summary>
        /// 词汇Id
        /// </summary>
        public int Id = 0;
        /// <summary>
        /// 关卡Id
        /// </summary>
        public int LevelId = 1;
        /// <summary>
        /// 词汇
        /// </summary>
        public string Word = string.Empty;
        /// <summary>
        /// 位置
        /// </summary>
        public Vector2Int Pos = Vector2Int.zero;
        /// <summary>
        /// 格子类型
        /// </summary>
        public CellStateType State = CellStateType.WordUnPlay;
        /// <summary>
        /// 格子中保存的字母状态
        /// </summary>
        public CellPlayStateType PlayState = CellPlayStateType.WordPlayEmpty;
        /// <summary>
        /// 此格子中的字母从那个键盘的字母中抠出来的，此字母是输入的字母，和文字上的文字无关，仅用于当前关卡获胜后展示使用。
        /// </summary>
        public int CharFormKeyboardId = -1;
        #endregion

        public WordCellData()
        {
            // Assigns the same values as the field initializers, so a new cell starts empty and
            // unplayed at (0,0).
            this.Id = 0;
            this.LevelId = 1;
            this.Word = string.Empty;
            this.Pos = Vector2Int.zero;
            this.State = CellStateType.WordUnPlay;
            this.PlayState = CellPlayStateType.WordPlayEmpty;
            this.CharFormKeyboardId = -1;
        }
        public WordCellData Copy()
        {
            // Copies every field. Pos is a struct, Word an immutable string and the states enums,
            // so the copy shares nothing that changes with the original.
            WordCellData tempData = new WordCellData();
            tempData.Id = this.Id;
            tempData.LevelId = this.LevelId;
            tempData.Word = this.Word;
            tempData.Pos = this.Pos;
            tempData.State = this.State;
            tempData.PlayState = this.PlayState;
            tempData.CharFormKeyboardId = this.CharFormKeyboardId;
            return tempData;
        }
    }
}
