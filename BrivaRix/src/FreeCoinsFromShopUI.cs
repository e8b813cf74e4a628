/*
 * Shows a shop window that offers a reward for watching a rewarded video, and grants the reward
 * when the video succeeds. UIInit resets the per-open flags, fills the reward and gold labels, and
 * recentres MovePanel. Start wires the two buttons once. WatchBtn plays the video with RVCallback
 * as its handler; RVCallback sends success to SendReward and every other status to TryClose. Gold
 * rewards go through AddReward, which counts CoinText up and flies coins to FlyEndPos before
 * closing; other item types are passed to GameViewController in a one-entry dictionary. ShowBanner
 * and CloseBanner shift MovePanel and TopGoldObj around an ad banner.
 */
using System.Collections.Generic;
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

public class FreeCoinsFromShopUI : UIWindowBase
{
    #region Component

    [SerializeField]
    private GameObject MovePanel;

    [SerializeField]
    private Text RewardNumberLabel;

    [SerializeField]
    private Text CoinText;
    
    [SerializeField]
    private Button WatchBtn;

    [SerializeField]
    private Button CloseBtn;
    
    [SerializeField]
    private Transform FlyEndPos;
    
    [SerializeField]
    private Image RewardIcon;
    
    [SerializeField]
    private GameObject TopGoldObj;

    #endregion
    /// <summary>
    /// Cast from the IUIData given to UIInit. SendReward and RefleshCoin read ItenType and
    /// RewardNumber from it, so UIInit must run before either of them.
    /// </summary>
    private FreeCoinsFromShopUIData data;
    /// <summary>
    /// Set by the first SendReward after UIInit, so a repeated success callback cannot grant the
    /// reward twice.
    /// </summary>
    private bool sendReward;
    /// <summary>
    /// Blocks WatchBtn while a video request is pending. It is set on a click and cleared by the 2f
    /// timer, by a non-success video status, or by UIInit.
    /// </summary>
    private bool clickLock;

    #region UIBase

    void Start()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(
                delegate
                {
                    // Setting the lock here makes WatchBtn ignore taps while the window closes.
                    clickLock = true;
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    
                    TryClose();
                });
        }
        
        if (WatchBtn != null)
        {
            WatchBtn.onClick.AddListener(
                delegate
                {
                    if (!clickLock)
                    {
                        clickLock = true;
                        // Clears the lock after 2f even if no video status ever arrives, so
                        // WatchBtn becomes usable again.
                        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(2f,delegate
                        {
                            clickLock = false;
                        });
                         // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                        
                        MonoSingleton<GameViewController>.Instance.PlayRewardVideo(RVCallback,RewardVideoViewType.RVShop);
                    }
                });
        }
    }

    public override void UIInit(IUIData data)
    {
        sendReward = false;
        clickLock = false;
        this.data = (FreeCoinsFromShopUIData) data;

        RewardNumberLabel.text = GetRVLabelInfo("FreeCoinsFromShopUI_GoldCount", this.data.RewardNumber);
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        // Hidden until a gold reward is granted; SendReward shows it for the coin flight.
        TopGoldObj.SetActive(false);

        // Reset before UISafeArea so that offsets from an earlier banner layout do not carry into
        // this open.
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
        
        RectTransform trs = TopGoldObj.transform as RectTransform;
        // Y is reset to 3 on every call, so the banner offsets below never stack across repeated
        // calls.
        trs.anchoredPosition = new Vector2(trs.anchoredPosition.x, 3f);
        switch (bannerType)
        {
            case BannerType.Bottom:
                // Example: a bannerHeight of 100 moves MovePanel down 50 from its safe-area
                // position and moves TopGoldObj from y 3 to -47.
                MovePanel.transform.localPosition -= new Vector3(0, bannerHeight / 2, 0);
                trs.anchoredPosition -= new Vector2(0, bannerHeight / 2);
                break;
            case BannerType.Top:
                // MovePanel moves up by half the height here, but TopGoldObj still moves down by
                // the same amount as in the Bottom case.
                MovePanel.transform.localPosition += new Vector3(0, bannerHeight / 2, 0);
                trs.anchoredPosition -= new Vector2(0, bannerHeight / 2);
                break;
            // Any other banner type keeps only the reset layout.
            default:
                break;
        }
    }

    public override void CloseBanner()
    {
        // Restores the UIInit layout with no banner offset.
        MovePanel.transform.localPosition = Vector3.zero;
        MonoSingleton<GameViewController>.Instance.UISafeArea(new Transform[] { MovePanel.transform });
    }

    public override void Closed()
    {
    }
    #endregion


    #region SelfFunc

    private void TryClose()
    {
        // Closes through HiUIManager, using the window data registered under this name, rather
        // than deactivating the object directly.
        MonoSingleton<HiUIManager>.Instance.Close(MonoSingleton<GameViewController>.Instance.GetWindowData("FreeCoinsFromShopUI"));
    }

    private void RVCallback(RewardVideoStatus result)
    {
        // Only SUCCESS grants anything. Every other status unlocks WatchBtn and closes the window
        // without a reward.
        switch (result)
        {
            case RewardVideoStatus.SUCCESS:
                SendReward();
                break;
            case RewardVideoStatus.CREDIT_CLICK:
            case RewardVideoStatus.CREDIT_SKIP:
                clickLock = false;
                TryClose();
                break;
            default:
                clickLock = false;
                TryClose();
                break;
        }
    }

    private void SendReward()
    {
        if (sendReward)
            return;
        sendReward = true;
        // Gold is animated locally. Any other item type is granted through SendRewardVideoReward,
        // and this method does not close the window in that case.
        if (data.ItenType == ItemIDType.Gold)
        {
            TopGoldObj.SetActive(true);
            AddReward();
        }
        else
        {
            Dictionary<ItemIDType, int> rewardDic = new Dictionary<ItemIDType, int>();
            rewardDic.Add(data.ItenType, data.RewardNumber);

            MonoSingleton<GameViewController>.Instance.SendRewardVideoReward(rewardDic);
        }
    }

    private void AddReward()
    {
        // Empty object that marks where the coin flight starts, placed at RewardIcon's world
        // position. HideAndDontSave keeps it out of the hierarchy and out of saves, so the
        // completion callback destroys it by hand.
        GameObject temp = new GameObject();
        temp.transform.position = RewardIcon.rectTransform.position;
        temp.hideFlags = HideFlags.HideAndDontSave;

        // Shows the stored gold amount before the count-up begins.
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        // The final true is DOTween's ignoreTimeScale, so the 0.2 s delay still runs when
        // Time.timeScale is 0.
        DOVirtual.DelayedCall(0.2f, delegate()
        {
            RefleshCoin();
            // The completion callback frees the marker object and only then closes, so the window
            // stays open for the whole flight.
            MonoSingleton<GameViewController>.Instance.AddGlod(temp.transform,FlyEndPos,GTAGoldGetType.FreeCoinsFromShop, data.RewardNumber,delegate {
                Destroy(temp);
                TryClose();
            });
        },true);
    }

    private void RefleshCoin()
    {
        // Reads the gold amount when it is called, which is after the 0.2 s delay.
        var currentCoin = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold];
        // Example: with 100 gold and a RewardNumber of 50, the label counts from 100 to 150 over
        // 0.5 s; the int cast truncates, so 137.8 shows as 137.
        DOVirtual.Float(currentCoin, currentCoin+data.RewardNumber, 0.5f, x =>
        {
            CoinText.text = ((int) x).ToString();
        });
    }

    private string GetRVLabelInfo(string key,int number)
    {
        // Returns an empty string when the key is absent. Otherwise {0} in the template is
        // replaced by the number; for example, a template "+{0}" with 50 gives "+50".
        if (!ResourceManager.TextDataPool.ContainsKey(key)) return string.Empty;
        return string.Format(ResourceManager.TextDataPool[key].Value, number.ToString());
    }

    #endregion
}
