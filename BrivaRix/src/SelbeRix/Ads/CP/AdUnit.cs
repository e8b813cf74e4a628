using System;

namespace SelbeRix.Ads.CP
{
    /// <summary>
    /// One cross-promotion ad entry. Its AdjustTracker drives tracking links, and AdResouces holds
    /// the asset fields for display.
    /// </summary>
    [Serializable]
    public class AdUnit
    {
        public string AdUnitId { get; set; }

        public string Aid { get; set; }

        /// <summary>
        /// 测试环境/正式环境
        /// </summary>
        public int Target { get; set; }

        /// <summary>
        /// 1插放卡片/2迷你广告
        /// </summary>
        public int AdType { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 随机权重
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// 下载按钮显示时间
        /// </summary>
        public int BtnShowTime { get; set; }

        /// <summary>
        /// 视频是否循环播放
        /// </summary>
        public bool IsLoop { get; set; }

        /// <summary>
        /// Video, image and slogan fields for this ad.
        /// </summary>
        public AdResouces AdResouces { get; set; }

        /// <summary>
        /// When null, both tracking-link builders return an empty string.
        /// </summary>
        public AdjustTracker AdjustTracker { get; set; }
    }
}
