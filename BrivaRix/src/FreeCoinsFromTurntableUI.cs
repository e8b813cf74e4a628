/*
 * Hosts a turntable-prize window that shows one of four child panels for the prize and hands that
 * panel the window's close routine. UIInit stores the data, recentres MovePanel for the safe area
 * and calls SetUI. SetUI hides every panel, then enables the one that matches RewardType and
 * AddTimes. The child controllers handle their own buttons and rewards and call TryClose when they
 * finish. ShowBanner and CloseBanner shift MovePanel and TopGoldObj around an ad banner in the
 * same way as the shop window.
 */
using DG.Tweening;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using SelbeRix.Ads;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BrivaRix.UIFramework;
using SelbeRix.Ads.CP;

public class FreeCoinsFromTurntableUI : UIWindowBase
{
    #region Component

    [SerializeField]
    private GameObject MovePanel;
    
    [SerializeField]
    private GameObject TopGoldObj;

    [SerializeField]
    private GameObject WatchUI;

    [SerializeField]
    private GameObject Watchx2UI;

    [SerializeField]
    private GameObject BuyUI;

    [SerializeField]
    private GameObject GetUI;

    [SerializeField]
    private FreeCoinsWatchUI WatchCtrl;

    [SerializeField]
    private FreeCoinsWatchx2UI Watchx2Ctrl;

    [SerializeField]
    private FreeCoinsBuyUI BuyCtrl;

    [SerializeField]
    private FreeCoinsGetUI GetCtrl;

    #endregion
    /// <summary>
    /// Prize description from UIInit; SetUI passes it unchanged to whichever child panel it
    /// enables.
    /// </summary>
    private FreeCoinsFromTurntableUIData data;

    #region UIBase

    void Start()
    {
        
    }

    public override void UIInit(IUIData data)
    {
        this.data = (FreeCoinsFromTurntableUIData) data;
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
        SetUI();
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // The layout is rebuilt from zero on each call: reset, safe area, then a shift of half the
        // banner height. MovePanel moves up for Top and down for Bottom, while TopGoldObj drops by
        // half the height from y 3 in both cases.
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
        
        RectTransform trs = TopGoldObj.transform as RectTransform;
        trs.anchoredPosition = new Vector2(trs.anchoredPosition.x, 3f);
        switch (bannerType)
        {
            case BannerType.Bottom:
                MovePanel.transform.localPosition -= new Vector3(0, bannerHeight / 2, 0);
                trs.anchoredPosition -= new Vector2(0, bannerHeight / 2);
                break;
            case BannerType.Top:
                MovePanel.transform.localPosition += new Vector3(0, bannerHeight / 2, 0);
                trs.anchoredPosition -= new Vector2(0, bannerHeight / 2);
                break;
            default:
                break;
        }
    }

    public override void CloseBanner()
    {
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
    }

    public override void Closed()
    {
    }
    #endregion

    private void TryClose()
    {
        // Passed to each child panel as its close callback; closes through HiUIManager using the
        // window data registered under this name.
        MonoSingleton<HiUIManager>.Instance.Close(MonoSingleton<GameViewController>.Instance.GetWindowData("FreeCoinsFromTurntableUI"));
    }

    private void SetUI()
    {
        // Hiding all four panels first means at most one is visible, even when a reused window
        // switches prize type.
        CloseAllUI();
        // With null data, every panel stays hidden.
        if (data != null)
        {
            switch (data.RewardType)
            {
                case TurntableAwardType.Gold:
                    BuyUI.SetActive(true);
                    BuyCtrl.InitUI(data,TryClose);
                    break;
                case TurntableAwardType.Item:
                    // Example: AddTimes 2 shows the video-multiplier panel, and AddTimes 1 shows
                    // the plain collect panel.
                    if (data.AddTimes != 1)
                    {
                        Watchx2UI.SetActive(true);
                        Watchx2Ctrl.InitUI(data,TryClose);
                    }
                    else
                    {
                        GetUI.SetActive(true);
                        GetCtrl.InitUI(data,TryClose);   
                    }
                    break;
                case TurntableAwardType.RV:
                    WatchUI.SetActive(true);
                    WatchCtrl.InitUI(data,TryClose);
                    break;
                // An unmatched type leaves every panel hidden.
                default:
                    break;
            }
        }
    }

    private void CloseAllUI()
    {
        WatchUI.SetActive(false);
        Watchx2UI.SetActive(false);
        BuyUI.SetActive(false);
        GetUI.SetActive(false);
    }
}
