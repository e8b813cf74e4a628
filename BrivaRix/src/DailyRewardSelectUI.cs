/*
 * Runs a daily pick-one-of-three reward box screen. UIInit binds the three toggles, spawns closed
 * and open particle effects under them and resets the claim flag; Start then wires the buttons and
 * toggles, so UIInit must run first. Turning a toggle on starts ClickGiftToggle, which hides the
 * other boxes, plays the opening, records CurrentDailyRewardType, and then reveals the coin amount
 * and the claim buttons. Either OK button claims the chosen box's rewards once, while the RV
 * button plays a reward video and claims them multiplied; hasGetGift stops a second claim by
 * either path. After the coin fly animation, OpenSpecialOffer either shows a special offer or
 * closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaRix.HiBase.Common;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using DG.Tweening;
using SelbeRix.Ads;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.NorteFen.View;
using SelbeRix.Ads.CP;

public class DailyRewardSelectUI : UIWindowBase
{
    [SerializeField] private Button CloseBtn;
    [SerializeField] private Button OkBtn;
    [SerializeField] private Button OkBtn2;
    [SerializeField] private Button RVBtn;
    [SerializeField] private Text DescribeText;
    [SerializeField] private Text GoldText;
    /// <summary>
    /// Expected to hold exactly three toggles in the order OneType, TwoType, ThreeType, because
    /// ClickGiftToggle matches list positions to the enum's integer values.
    /// </summary>
    [SerializeField] private List<Toggle> RewardToggleList;
    [SerializeField] private GameObject CenterEffectPos;
    [SerializeField] private GameObject GlodStarObj;
    /// <summary>
    /// Panel that ShowBanner shifts to make room for a banner; CloseBanner and UIInit zero it.
    /// </summary>
    [SerializeField] private Transform BannnerMovePanel;
    [SerializeField] private GameObject rvEnble;
    [SerializeField] private GameObject rvDisble;
    [SerializeField] private BreathEffect clickEffect;
    [SerializeField] private GameObject normalPoint;
    [SerializeField] private GameObject rvPoint;
    [SerializeField] private Text timeupText;

    /// <summary>
    /// Set from RewardToggleList in UIInit only when the list has exactly three entries. Start
    /// subscribes to them, so they must be set before Start runs.
    /// </summary>
    private Toggle FirstToggle;
    private Toggle SecondToggle;
    private Toggle ThirdToggle;

    /// <summary>
    /// Pooled particle objects that LoadEffect parents under the matching toggles; the closed ones
    /// show before a pick and the open ones after.
    /// </summary>
    private GameObject FristCloseEffect;
    private GameObject SecondCloseEffect;
    private GameObject ThirdCloseEffect;
    private GameObject FristOpenEffect;
    private GameObject SecondOpenEffect;
    private GameObject ThirdOpenEffect;

    private DailyRewardSelectUIData dailyRewardSelectUIData;
    /// <summary>
    /// Index into DailyRewardList used by both claim paths; ClickGiftToggle sets it only after its
    /// 0.5 s wait and the open sound.
    /// </summary>
    private DailyRewardType CurrentDailyRewardType;
    /// <summary>
    /// True once a reward has been granted. UIInit resets it; OkClick checks it, and the RV button
    /// checks it both before the video and again when the video completes.
    /// </summary>
    private bool hasGetGift = false;
    /// <summary>
    /// Seconds between RV button refreshes in RefreshRVBtnState.
    /// </summary>
    private const float REFRESH_RV_CD = 2;
    float refreshRVtimer;
    /// <summary>
    /// The toggle object of the picked box and its local position before it moved; Closed restores
    /// that position.
    /// </summary>
    GameObject currentObj = null;
    Vector3 currentRewardObjPostion;
    void Start()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(() =>
            {
                MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                MonoSingleton<HiUIManager>.Instance.Close();
            });
        }
        if (OkBtn != null)
        {
            OkBtn.onClick.AddListener(() =>
            {
                OkClick();
            });
        }
        // Both OK buttons share OkClick.
        OkBtn2.onClick.AddListener(() =>
        {
            OkClick();
        });
        if (RVBtn != null)
        {
            RVBtn.onClick.AddListener(() =>
            {
                //默认没有领取,开启新的广告事件过程
                if (!hasGetGift)
                {
                    MonoSingleton<GameViewController>.Instance.PlayRewardVideo((rewardVideoStatus) =>
                    {
                        //完成广告播放
                        if (rewardVideoStatus == RewardVideoStatus.Completed && !hasGetGift)
                        {
                            // hasGetGift is checked again here because OK may have claimed the box
                            // while the video played. Each reward amount is scaled by the RV
                            // multiplier; for example, 100 coins with a multiplier of 3 become
                            // 300.
                            Dictionary<ItemIDType, int> rewardDic = new Dictionary<ItemIDType, int>();
                            foreach (var item in dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType])
                            {
                                rewardDic.Add(item.Key, item.Value * MonoSingleton<GameViewController>.Instance.GetOpenBoxEndRvTimesUp);
                            }
                            MonoSingleton<GameViewController>.Instance.OpenRewardPackage(rewardDic, GTAGoldGetType.DailyReward_Watch);
                            if (dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType].ContainsKey(ItemIDType.Coin))
                            {
                                // AddGlod is passed an amount of 0 here. Its completion callback
                                // is what starts OpenSpecialOffer, so that step follows only when
                                // the box holds Coin.
                                MonoSingleton<GameViewController>.Instance.AddGlod(
                                GlodStarObj.transform,
                                TopTipsUI.Instance.GoldTransform,
                                GTAGoldGetType.DailyReward_Watch,
                                0,
                                () =>
                                {
                                    StartCoroutine(OpenSpecialOffer());
                                });

                            }
                            // Set only after a completed video, so a skipped or failed video
                            // leaves the box claimable.
                            hasGetGift = true;
                        }
                    },RewardVideoViewType.RVDaily);
                }
            });
        }

        // Only the switch to on reacts; the event for a toggle turning off is ignored.
        FirstToggle.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.OneType));
            }

        });
        SecondToggle.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.TwoType));
            }

        });
        ThirdToggle.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                StartCoroutine(ClickGiftToggle(DailyRewardType.ThreeType));
            }
        });
    }

    /// <summary>
    /// Grants the chosen box's rewards at their base amounts and sets the claim flag first, so a
    /// repeat click does nothing. As in the RV path, the special offer step depends on the coin
    /// animation.
    /// </summary>
    void OkClick()
    {
        if (!hasGetGift)
        {
            hasGetGift = true;
            MonoSingleton<GameViewController>.Instance.OpenRewardPackage(dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType], GTAGoldGetType.DailyReward);
            if (dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType].ContainsKey(ItemIDType.Coin))
            {
                MonoSingleton<GameViewController>.Instance.AddGlod(
                            GlodStarObj.transform,
                            TopTipsUI.Instance.GoldTransform,
                            GTAGoldGetType.DailyReward,
                            0,
                            () =>
                            {
                                StartCoroutine(OpenSpecialOffer());
                            });
            }
        }
    }
    /// <summary>
    /// Counts refreshRVtimer down by the frame time. When it reaches zero, it rewrites the
    /// multiplier label, matches the RV button's enabled and disabled looks to ad availability, and
    /// restarts the 2 s wait. Callers set the timer to 0 first so the refresh runs at once.
    /// </summary>
    void RefreshRVBtnState()
    {
        refreshRVtimer -= Time.deltaTime;

        if (refreshRVtimer <= 0.0f)
        {
            // The label is left unchanged if the text key is absent.
            if (ResourceManager.TextDataPool.ContainsKey("DailyRewardSelectUI_RVBtn"))
            {
                TextData text = ResourceManager.TextDataPool["DailyRewardSelectUI_RVBtn"];
                timeupText.text = string.Format(text.Value, MonoSingleton<GameViewController>.Instance.GetOpenBoxEndRvTimesUp);
            }
            refreshRVtimer = REFRESH_RV_CD;
            bool canPlayRV = MonoSingleton<GameViewController>.Instance.IsCanPlayRewardVideo();

            clickEffect.enabled = canPlayRV;
            rvEnble.SetActive(canPlayRV);
            rvDisble.SetActive(!canPlayRV);
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// Resets state for a fresh showing: it forces an RV refresh, clears the claim flag, zeroes the
    /// banner panel, takes the data, binds the toggles, spawns the effects, and shows all three
    /// closed boxes with the gold text and claim points hidden. Toggle binding must come before
    /// LoadEffect and SetTogleStatue, which read the toggles.
    /// </summary>
    public override void UIInit(IUIData uidata)
    {
        refreshRVtimer = 0;
        RefreshRVBtnState();
        hasGetGift = false;
        // Offsets and positions are zeroed so any shift that ShowBanner left from a previous
        // showing is removed.
        BannnerMovePanel.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        BannnerMovePanel.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        BannnerMovePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        BannnerMovePanel.transform.localPosition = Vector3.zero;
        dailyRewardSelectUIData = (DailyRewardSelectUIData)uidata;
        if (RewardToggleList != null && RewardToggleList.Count == 3)
        {
            FirstToggle = RewardToggleList[0];
            SecondToggle = RewardToggleList[1];
            ThirdToggle = RewardToggleList[2];
        }
        LoadEffect();
        GoldText.gameObject.SetActive(false);
        SetTogleStatue(true);
        normalPoint.SetActive(false);
        rvPoint.SetActive(false);
    }

    /// <summary>
    /// Puts the chosen box back where it started and returns all six effects to the pool. This runs
    /// only once a box has been picked.
    /// </summary>
    public override void Closed()
    {
        if (currentObj != null)
        {
            currentObj.transform.localPosition = currentRewardObjPostion;

            GameObjectPoolManager.Recycle(FristOpenEffect, true);

            GameObjectPoolManager.Recycle(FristCloseEffect, true);

            GameObjectPoolManager.Recycle(SecondCloseEffect, true);

            GameObjectPoolManager.Recycle(SecondOpenEffect, true);

            GameObjectPoolManager.Recycle(ThirdCloseEffect, true);

            GameObjectPoolManager.Recycle(ThirdOpenEffect, true);
        }
    }

    /// <summary>
    /// Moves the panel half the banner height away from the banner. CloseBanner first zeroes the
    /// position, so the x and z parts added or subtracted are 0. With bannerHeight 100, Top leaves
    /// the panel at y -50 and Bottom at y +50; other banner types leave it at zero.
    /// </summary>
    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        CloseBanner();
        switch (bannerType)
        {
            case BannerType.Top:
                BannnerMovePanel.transform.localPosition -= new Vector3(BannnerMovePanel.transform.localPosition.x, bannerHeight / 2f, BannnerMovePanel.transform.localPosition.z);
                break;
            case BannerType.Bottom:
                BannnerMovePanel.transform.localPosition += new Vector3(BannnerMovePanel.transform.localPosition.x, bannerHeight / 2f, BannnerMovePanel.transform.localPosition.z);
                break;
            default:
                break;
        }
    }

    public override void CloseBanner()
    {
        BannnerMovePanel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// true shows the three toggles with their closed effects and hides the open effects; false
    /// does the reverse. Null effects are skipped.
    /// </summary>
    void SetTogleStatue(bool isShow)
    {
        FirstToggle.gameObject.SetActive(isShow);
        SecondToggle.gameObject.SetActive(isShow);
        ThirdToggle.gameObject.SetActive(isShow);
        if (FristCloseEffect != null)
            FristCloseEffect.SetActive(isShow);
        if (SecondCloseEffect != null)
            SecondCloseEffect.SetActive(isShow);
        if (ThirdCloseEffect != null)
            ThirdCloseEffect.SetActive(isShow);
        if (FristOpenEffect != null)
            FristOpenEffect.SetActive(!isShow);
        if (SecondOpenEffect != null)
            SecondOpenEffect.SetActive(!isShow);
        if (ThirdOpenEffect != null)
            ThirdOpenEffect.SetActive(!isShow);
    }

    /// <summary>
    /// Plays the opening of the picked box. The loop shows only the toggle whose list position
    /// equals the enum value, the box moves to the centre unless it is TwoType, and the matching
    /// open effect replaces the closed one. After a further 1 s the coin amount, describe text and
    /// the normal or RV claim point appear, 2.5 s after the pick in total, or 1.5 s for TwoType.
    /// </summary>
    IEnumerator ClickGiftToggle(DailyRewardType dailyRewardType)
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
        if (RewardToggleList != null && RewardToggleList.Count > 0)
        {
            for (int i = 0; i < RewardToggleList.Count; i++)
            {
                if (i==(int)dailyRewardType)
                {
                    currentObj = RewardToggleList[i].gameObject;
                    currentObj.SetActive(true);
                }
                else
                {
                    RewardToggleList[i].gameObject.SetActive(false);
                }
            }
        }
        // Saved before any move so Closed can put the box back.
        currentRewardObjPostion = currentObj.transform.localPosition;
        // TwoType is not moved and skips the 1 s wait.
        if (dailyRewardType!= DailyRewardType.TwoType)
        {
            // The box moves to the centre mark's world position. The move takes 0.5 s, and the
            // wait is 1 s so the box can settle.
            currentObj.transform.DOMove(CenterEffectPos.transform.position, 0.5f);
            yield return new WaitForSeconds(1f);
        }
        switch (dailyRewardType)
        {
            case DailyRewardType.OneType:
                if (FristCloseEffect != null)
                    FristCloseEffect.SetActive(false);
                FristOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                MonoSingleton<AudioManager>.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.OneType;
                break;
            case DailyRewardType.TwoType:
                if (SecondCloseEffect != null)
                    SecondCloseEffect.SetActive(false);
                SecondOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                MonoSingleton<AudioManager>.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.TwoType;
                break;
            case DailyRewardType.ThreeType:
                if (ThirdCloseEffect != null)
                    ThirdCloseEffect.SetActive(false);
                ThirdOpenEffect.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                MonoSingleton<AudioManager>.Instance.PlayAudio("openBox");
                CurrentDailyRewardType = DailyRewardType.ThreeType;
                break;
            default:
                break;
        }
        // A box with no Coin entry shows +0; the claim buttons still follow.
        int coins;
        dailyRewardSelectUIData.DailyRewardList[(int)CurrentDailyRewardType].TryGetValue(ItemIDType.Coin, out coins);
        GoldText.text = "+" + coins.ToString();
        yield return new WaitForSeconds(1f);
        GoldText.gameObject.SetActive(true);
        DescribeText.text = ResourceManager.TextDataPool["DailyRewardSelectUI_PcikGofts"].Value;
        // Exactly one of normalPoint and rvPoint is shown, depending on whether a reward video can
        // play now.
        bool canPlayRV = MonoSingleton<GameViewController>.Instance.IsCanPlayRewardVideo();
        normalPoint.SetActive(!canPlayRV);
        rvPoint.SetActive(canPlayRV);
        // Zeroing the timer forces the RV button refresh at once.
        refreshRVtimer = 0;
        RefreshRVBtnState();
    }

    /// <summary>
    /// Spawns the three closed and three open box effects, each under its toggle, sets their
    /// particle target layer to MaxSortingOrder, and then calls SetTargetLowLayer. It runs on every
    /// UIInit and needs the toggles bound first.
    /// </summary>
    void LoadEffect()
    {
        FristCloseEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(FirstToggle.transform, "DailyBox_Close_01");
        FristCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        FristCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        SecondCloseEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(SecondToggle.transform, "DailyBox_Close_02");
        SecondCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        SecondCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        ThirdCloseEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(ThirdToggle.transform, "DailyBox_Close_03");
        ThirdCloseEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        ThirdCloseEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        FristOpenEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(FirstToggle.transform, "DailyBox_Open_01");
        FristOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        FristOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        SecondOpenEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(SecondToggle.transform, "DailyBox_Open_02");
        SecondOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        SecondOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        ThirdOpenEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(ThirdToggle.transform, "DailyBox_Open_03");
        ThirdOpenEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        ThirdOpenEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
    }

    /// <summary>
    /// When CheckSpecialOfferShow is true, it waits 0.5 s and shows SpecialOfferUI without closing
    /// this window here; otherwise it calls HiUIManager Close at once.
    /// </summary>
    IEnumerator OpenSpecialOffer()
    {
        if (MonoSingleton<GameViewController>.Instance.CheckSpecialOfferShow())
        {
            yield return new WaitForSeconds(0.5f);
            MonoSingleton<GameViewController>.Instance.Show("SpecialOfferUI");
        }
        else
        {
            MonoSingleton<HiUIManager>.Instance.Close();
        }
    }
}
