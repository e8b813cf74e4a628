/*
 * Holds one keyboard key's id, letter and state, starting at 0, empty and Normal. Copy builds a
 * new key with the same three values, and LevelController uses it so that callers edit copies
 * rather than the objects ClimberPlay returned.
 */
using UnityEngine;
namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 键盘按键的数据结构
    /// </summary>
    public class KeyboardData
    {
        #region 参数
        /// <summary>
        /// 词汇Id
        /// </summary>
        public int Id = 0;
        /// <summary>
        /// 词汇
        /// </summary>
        public string Word = string.Empty;
        /// <summary>
        /// 按键状态
        /// </summary>
        public KeyboardStateType State = KeyboardStateType.Normal;
        #endregion

        public KeyboardData()
        {
            this.Id = 0;
            this.Word = string.Empty;
            this.State = KeyboardStateType.Normal;
        }
        public KeyboardData Copy()
        {
            KeyboardData tempData = new KeyboardData();
            tempData.Id = this.Id;
            tempData.Word = this.Word;
            tempData.State = this.State;
            return tempData;
        }
    }
}
