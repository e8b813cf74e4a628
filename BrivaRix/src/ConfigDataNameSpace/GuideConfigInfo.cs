/*
 * Plain data for one guide step, with a parameterless constructor and public setters on every
 * property, which lets it be filled property by property.
 */
namespace ConfigDataNameSpace
{
    public class GuideConfigInfo
    {
        public GuideConfigInfo() { }

        /// <summary>
        /// Unassigned int properties read as 0 and string ones as null; nothing here checks that ID
        /// is unique.
        /// </summary>
        public int ID { get; set; }
        //开启目标等级
        public int TargetLevelId { get; set; }
        //触发类型
        public int EventType { get; set; }
        //该等级提示步骤内容
        public string TalkInfo { get; set; }
        //提示窗口关闭方式
        public int CloseType { get; set; }
        //面板关闭按钮在面板上的位置
        public int PanelPosY { get; set; }
        //关闭按钮文字
        public string CloseButtonInfo { get; set; }
        //打开关闭窗口时移动层
        public string MoveLayerCellId { get; set; }
        //对话框后面显示格子
        public string MoveLayerShowCellId { get; set; }
        //手指目标点
        public int HandTargetCellId { get; set; }
        //第几步之前发钱奖币
        public int SendMoneyCount { get; set; }
        //这一步结束要干嘛
        public int FinishState { get; set; }
    }
}
