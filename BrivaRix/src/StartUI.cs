/*
 * Drives the start screen. It builds the background and logo particle effects, fills the level
 * button text, the reward text and a special-offer gift box from StartUIData, and hosts the shared
 * top bar. UIInit is the entry point: it creates the top bar before calling UIDataChanged, which
 * needs it, then stores the data and starts the daily reward check. The level button plays
 * whatever level currentUIData holds at click time. Update refreshes currentUIData from
 * GameViewController. Only UIDataChanged shows the connect button and text, for logged-out data;
 * UIInit, Update and DelayRefresh all hide them.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using SelbeRix.App;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class StartUI : UIWindowBase
{
    [SerializeField] private Button LevelBtn;
    [SerializeField] private Button ConnectBtn;
    [SerializeField] private Text LevelText;
    [SerializeField] private Text ConnectText;
    [SerializeField] private Text LogOutText;
    [SerializeField] private Image BgImg;
    [SerializeField] private Image LogoImg;
    [SerializeField] private Image FaceBookImg;
    [SerializeField] private Image RewardImg;
    [SerializeField] private Text RewardCoinText;
    [SerializeField] private GameObject RewardObj;
    [SerializeField] private GameObject bottomObj, topObj;
    [SerializeField] private Transform startObj;
    /// <summary>
    /// Cleared by the first UIInit, which marks that first data as logged in.
    /// </summary>
    private bool isFirst = true;
    [SerializeField] private Button BuyBoxBg;
    [SerializeField] private RectTransform effecPoint;
    [SerializeField] private RectTransform bgimage;
    [SerializeField] private Canvas baseCanvas;


    [SerializeField] private HiCPAdBox HiCPAdBoxItem;

    /// <summary>
    /// Latest start data. UIDataChanged, UIInit, Update and DelayRefresh replace it, and the level
    /// button reads it when clicked.
    /// </summary>
    private StartUIData currentUIData;
    /// <summary>
    /// Created once in UIInit under topObj and reused. UIDataChanged and UIReActive call into it,
    /// so neither may run before UIInit.
    /// </summary>
    private TopTipsUI topTipsUI;
    /// <summary>
    /// Gift-box particle object under BuyBoxBg; ShowSpecialOfferGift keeps at most one.
    /// </summary>
    private GameObject Gift;
    /// <summary>
    /// Logo particle instance. SetBGEffect builds it only while this is null, so it is created
    /// once.
    /// </summary>
    private RectTransform effect;

    /// <summary>
    /// This polls the start data only once every 51 frames rather than every frame, because
    /// pollFrameCount resets after passing 50.
    /// </summary>
    public void Update()
    {
        pollFrameCount++;
        if (pollFrameCount > 50)
        {
            pollFrameCount = 0;
            currentUIData = GameViewController.Instance.GetStartUIData();
            // Either login state hides the connect button and text here.
            if (currentUIData.IsFBLogin)
            {
                ConnectBtn.gameObject.SetActive(false);
                ConnectText.gameObject.SetActive(false);
            }
            else
            {
                ConnectBtn.gameObject.SetActive(false);
                ConnectText.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Listeners are added once. The level handler reads currentUIData when clicked, not when
    /// registered, so it plays the most recently stored level.
    /// </summary>
    private void Start()
    {

        SetBg(GameViewController.Instance.GetBgKey());
        if (LevelBtn != null)
        {
            LevelBtn.onClick.AddListener
                (
                 delegate
                 {
                     AudioManager.Instance.PlayAudio("s_click");
                     GameViewController.Instance.PlayGame(currentUIData.CurrentLevelId);
                 }
                );
        }
        if (ConnectBtn != null)
        {
            ConnectBtn.onClick.AddListener
                (
                    delegate
                    {
                        AudioManager.Instance.PlayAudio("s_click");
                        GameViewController.Instance.Show("FaceBookLoadingUI");
                    }
                );
        }
        Camera.main.backgroundColor = Color.white;
        SetBGEffect();
    }

    public void SetBGEffect()
    {
        if (effect == null)
        {
            // The prefab path ends with AppService.AppId, so each app loads its own logo effect
            // from Resources. If no prefab exists there, or it has no RectTransform, nothing is
            // placed.
            GameObject temp = Resources.Load("Logo/Effect_Particle/Logo_" + AppService.AppId) as GameObject;
            if (temp != null)
            {
                GameObject bgEffect = GameObject.Instantiate(temp);
                if (bgEffect != null)
                {
                    effect = bgEffect.GetComponent<RectTransform>();
                    if (effect != null)
                    {
                        // After parenting, the local transform is reset so the effect sits on
                        // effecPoint at unit scale.
                        effect.SetParent(effecPoint);
                        effect.localScale = Vector3.one;
                        effect.localPosition = Vector3.zero;
                        effect.localRotation = Quaternion.identity;
                        ParticleLayerSet plset = bgEffect.GetComponent<ParticleLayerSet>();
                        if (plset != null)
                        {
                            // The particle sorting target is taken from the base canvas order.
                            plset.TargetLayer = baseCanvas.sortingOrder;
                            plset.SetTargetLowLayer();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException for any IUIData that is not StartUIData.
    /// </summary>
    public override void UIInit(IUIData uiData)
    {
        // The top bar must exist before UIDataChanged below, which calls topTipsUI.InitUI.
        if (topTipsUI == null)
        {
            topTipsUI = GameViewController.Instance.ShowTopTipsUI(topObj.transform);
        }

        StartUIData tempData = (StartUIData)uiData;
        // On the first call only, the data is flagged as logged in before display, so the connect
        // controls start hidden.
        if (isFirst)
        {
            tempData.IsFBLogin = true;
            isFirst = false;
        }
        UIDataChanged(tempData);
        currentUIData = tempData;
        // The reward check waits half a second before choosing a popup.
        StartCoroutine(CheckDailyReward());
        ShowSpecialOfferGift();

        LevelBtn.gameObject.SetAct(true);
        // Whatever UIDataChanged decided, the connect button and text are hidden again here.
        ConnectBtn.gameObject.SetActive(false);
        ConnectText.gameObject.SetActive(false);

        // The ad box is shown with the current level id only when the controller reports an ad
        // ready; otherwise it is hidden.
        if (GameViewController.Instance.IsHiCPAdReady)
        {
            HiCPAdBoxItem.gameObject.SetActive(true);
            HiCPAdBoxItem.ShowAd(GameViewController.Instance.GetCurrentLevelId());
        }
        else
        {
            HiCPAdBoxItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After one second, refetches start data into currentUIData and hides the connect controls in
    /// either login state.
    /// </summary>
    private IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(1.0f);
        currentUIData = GameViewController.Instance.GetStartUIData();
        if (currentUIData.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Frame counter for the polling in Update.
    /// </summary>
    private int pollFrameCount;

    /// <summary>
    /// yield return 1 waits a single frame, then starts the level stored in currentUIData.
    /// </summary>
    private IEnumerator AutoEnter()
    {
        yield return 1;
        GameViewController.Instance.PlayGame(currentUIData.CurrentLevelId);
    }

    public override void UIDataChanged(IUIData uiData)
    {
        // Throws for other IUIData types; topTipsUI must already exist, since it is refreshed
        // first.
        StartUIData tempData = (StartUIData)uiData;

        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);

        // Level text is rewritten only for the first data or when the level id changes, e.g. 3 to
        // 4. Level 1 shows the play string, and any other level fills the level format, e.g. 7 for
        // level 7.
        if (currentUIData == null || tempData.CurrentLevelId != currentUIData.CurrentLevelId)
        {
            if (tempData.CurrentLevelId == 1)
            {
                LevelText.text = ResourceManager.TextDataPool["StartUI_Play"].Value;
            }
            else
            {
                LevelText.text = string.Format(ResourceManager.TextDataPool["StartUI_LevelText"].Value, tempData.CurrentLevelId);
            }
        }
        // A zero or negative reward hides the coin text.
        if (tempData.FBConnectReward > 0)
        {
            RewardCoinText.text = string.Format(ResourceManager.TextDataPool["StartUI_GoldCoinText"].Value, tempData.FBConnectReward);
            RewardCoinText.gameObject.SetActive(true);
        }
        else
        {
            RewardCoinText.gameObject.SetActive(false);
        }
        // This is the only place the connect controls become visible, when the data is not logged
        // in.
        if (tempData.IsFBLogin)
        {
            ConnectBtn.gameObject.SetActive(false);
            ConnectText.gameObject.SetActive(false);
        }
        else
        {
            ConnectBtn.gameObject.SetActive(true);
            ConnectText.gameObject.SetActive(true);
        }
        // Stored last so the comparison above still sees the previous level id.
        currentUIData = (StartUIData)uiData;
    }

    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        // topObj returns to the origin first, so repeated calls do not add up. A top banner of
        // height 90 then puts it at y = -90.
        topObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        Debug.Log("bannerHeight:" + bannerHeight);
        switch (bannerType)
        {
            case BannerType.Top:
                Vector3 p = topObj.transform.localPosition;
                p.y = -bannerHeight;
                topObj.transform.localPosition = p;
                break;
            // IAP sets only bottomObj's y to 0; other banner types leave bottomObj as it is.
            case BannerType.IAP:
                Vector3 b = bottomObj.transform.localPosition;
                b.y = 0f;
                bottomObj.transform.localPosition = b;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// On return to this window, the gift box and top bar are refreshed. The data fetched here is
    /// discarded and does not replace the field.
    /// </summary>
    public override void UIReActive()
    {
        ShowSpecialOfferGift();
        GameViewController.Instance.GetStartUIData();
        topTipsUI.InitUI(TopTipsUI.TopTipUIType.StartUI);
    }

    private IEnumerator CheckDailyReward()
    {
        yield return new WaitForSeconds(0.5f);
        // The daily reward takes priority. The special offer opens only when no daily reward is
        // due, an offer is available and the recommend window has not been opened.
        if (GameViewController.Instance.CheckRewardShow())
        {
            GameViewController.Instance.Show("DailyRewardSelectUI");
        }
        else if (GameViewController.Instance.CheckSpecialOfferShow() && !GameViewController.Instance.SpecialRecommonUIHasOpen)
        {
            GameViewController.Instance.Show("SpecialOfferUI");
        }
    }

    /// <summary>
    /// The sprite and the optional effect share one key. The effect's sorting target is one below
    /// the MaxSortingOrder the gift uses. The local named effect is separate from the field
    /// SetBGEffect uses.
    /// </summary>
    private void SetBg(string bgKey)
    {
        BgImg.sprite = ResourceManager.TexturePool(bgKey);
        if (ResourceManager.EffectPool(bgKey) != null)
        {
            GameObject effect = Instantiate(ResourceManager.EffectPool(bgKey));
            effect.transform.parent = BgImg.transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localRotation = Quaternion.identity;
            effect.transform.localScale = Vector3.one;
            if (effect.GetComponent<ParticleLayerSet>() != null)
            {
                effect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder - 1;
                effect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
            }
        }
    }

    /// <summary>
    /// Called from UIInit and UIReActive. If an offer is available and the box is already shown,
    /// only the existing gift's sorting target is reapplied and nothing is rebuilt.
    /// </summary>
    private void ShowSpecialOfferGift()
    {
        if (GameViewController.Instance.CheckSpecialOfferShow())
        {
            if (BuyBoxBg.gameObject.activeSelf)
            {
                if (Gift)
                {
                    Gift.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
                    Gift.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
                }
                return;
            }
            BuyBoxBg.gameObject.SetAct(true);
            // A gift left from an earlier showing goes, with its click listener.
            if (Gift)
            {
                Destroy(Gift);
            }
            BuyBoxBg.onClick.RemoveAllListeners();
            Gift = Instantiate(ResourceManager.EffectPool("StartUI_BuyBox_01"));
            Gift.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
            Gift.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
            Gift.transform.parent = BuyBoxBg.transform;
            // The gift sits at local offset (2, 5, 0) inside the box at unit scale.
            Gift.transform.localPosition = new Vector3(2f, 5f, 0f);
            Gift.transform.localRotation = Quaternion.identity;
            Gift.transform.localScale = Vector3.one;
            BuyBoxBg.onClick.AddListener
            (
                delegate
                {
                    AudioManager.Instance.PlayAudio("s_click");
                    // The offer is checked again at click time, since it may have ended after the
                    // box appeared.
                    if (GameViewController.Instance.CheckSpecialOfferShow())
                    {
                        GameViewController.Instance.Show("SpecialOfferUI");
                    }
                }
            );
        }
        else
        {
            // With no offer available, the box is hidden and any gift stays as it is.
            BuyBoxBg.gameObject.SetAct(false);
        }
    }
}
