/*
 * Serializable set of seven strings, one per ad asset or text, from the video and images to the
 * slogan.
 */
using System;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class AdResouces
    {
        public string Video { get; set; }

        public string IconImg { get; set; }

        public string DownloadBtnImg { get; set; }

        public string CloseBtnImg { get; set; }

        public string BgImg { get; set; }

        public string BorderImg { get; set; }

        public string Slogan { get; set; }
    }
}
