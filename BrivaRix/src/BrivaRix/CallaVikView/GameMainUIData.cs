/*
 * Plain data object the UI framework passes to the main game screen through IUIData: level, gold,
 * hint and discard costs and counts, button visibility flags, the background id, and banner and
 * safe-area layout values.
 */
using UnityEngine;
using BrivaRix.UIFramework;
namespace BrivaRix.CallaVikView
{
    //游戏主界面数据
    public class GameMainUIData : IUIData
    {
        public string ThemeInfo = string.Empty;
        public int LevelId;
        public int Gold;
        public bool CleanInputShow = true;
        public bool HintShow = true;
        public bool DiscardShow = true;
        public bool ThemeOpen;
        public int HintCost;
        public int OwnHintNum;
        public int DiscardCost;
        public int OwnDiscardNum;
        public string BgResourcesId = string.Empty;
        public int BannerHeight = 100;
        public BannerAdPosType BannerAdPosType;
        public int TopSafeArea;
    }
}
