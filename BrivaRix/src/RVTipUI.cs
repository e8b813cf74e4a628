/*
 * Shows a prompt that offers gold for watching a reward video. UIInit keeps the window data and
 * writes the localized prompt with the reward count, and ShowRV later reads that same count.
 * ShowRV plays the video, and only on the Shown status does it fly gold from goldFlyStartPoint to
 * the top-bar gold icon and close the window. The banner overrides shift movePanel by half the
 * banner height.
 */
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Logger;
using BrivaRix.Framework.Timer;
using BrivaRix.GameLogic;
using BrivaRix.HiBase.Common;
using BrivaRix.NorteFen.Service;
using BrivaRix.NorteFen.View;
using BrivaRix.UIFramework;
using SelbeRix.Ads;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.Analytics;
using SelbeRix.Ads.CP;

public class RVTipUI : UIWindowBase
{
    [SerializeField]
    private Text text;
    [SerializeField]
    private GameObject movePanel;
    [SerializeField]
    private Transform goldFlyStartPoint;

    /// <summary>
    /// Set in UIInit through an `as` cast, so it is null if the data is of another type. ShowRV
    /// reads its reward count, so UIInit must run first.
    /// </summary>
    private RVTipUIData RVTipUIData;


    public override void UIInit(IUIData data)
    {
        base.UIInit(data);
        RVTipUIData = data as RVTipUIData;

        // If the key is missing, the text keeps whatever the prefab holds.
        if (ResourceManager.TextDataPool.ContainsKey("RVTipUI_WatchVideoContent"))
        {
            TextData textData = ResourceManager.TextDataPool["RVTipUI_WatchVideoContent"];
            // The reward count is passed to string.Format as argument 0 of the localized template.
            text.text = string.Format(textData.Value, RVTipUIData.GetRewardAdRewardCount);
        }
    }

    public void CloseWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        RVTipUIData data = new RVTipUIData();
        // Closing goes through the window data registered under the name "RVTipUI", not through
        // this instance.
        var dialogData = MonoSingleton<GameViewController>.Instance.GetWindowData("RVTipUI");
        MonoSingleton<HiUIManager>.Instance.Close(dialogData);
    }

    public void ShowRV()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        MonoSingleton<GameViewController>.Instance.PlayRewardVideo((RewardVideoStatus status) =>
        {
            // Other statuses grant nothing and leave the window open.
            if (status == RewardVideoStatus.Shown)
            {
                MonoSingleton<GameViewController>.Instance.AddGlod(goldFlyStartPoint,
                                                                   TopTipsUI.Instance.GoldTransform,
                                                                   GTAGoldGetType.RewardAD,
                                                                   RVTipUIData.GetRewardAdRewardCount);
                CloseWindow();
            }
        },RewardVideoViewType.RVPlay);

    }



    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        base.ShowBanner(bannerType, bannerHeight);
        // Starting from zero on every call keeps repeated calls from stacking offsets. With a
        // banner 100 high, a bottom banner puts the panel at y = -50 and a top banner at y = +50.
        movePanel.transform.localPosition = Vector3.zero;
        switch (bannerType)
        {
            case BannerType.Bottom:
                movePanel.transform.localPosition -= new Vector3(0, bannerHeight / 2, 0);
                break;
            case BannerType.Top:
                movePanel.transform.localPosition += new Vector3(0, bannerHeight / 2, 0);
                break;
            default:
                break;
        }
    }


    public override void CloseBanner()
    {
        // The panel is recentred before the base class handles the banner removal.
        movePanel.transform.localPosition = Vector3.zero;
        base.CloseBanner();
    }
}
