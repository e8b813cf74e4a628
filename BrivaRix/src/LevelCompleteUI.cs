using System;
using System.Collections;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.HiBase.Common;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using BrivaRix.WebRequest;
using DG.Tweening;
using HiQFramework;
using SelbeRix.Ads;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

/// <summary>
/// WinUI.
/// </summary>
public class LevelCompleteUI : UIWindowBase
{

    /// <summary>
    /// The level complete object.
    /// </summary>
    [SerializeField]
    private GameObject LevelCompleteObj;

    /// <summary>
    /// The rewar coin object.
    /// </summary>
    [SerializeField]
    private GameObject RewarCoinObj;

    /// <summary>
    /// The reward coin number.
    /// </summary>
    [SerializeField]
    private Text RewarCoinObjNum;

    /// <summary>
    /// The process bar object.
    /// </summary>
    [SerializeField]
    private GameObject ProcessBarObj;

    /// <summary>
    /// The bar object.
    /// </summary>
    [SerializeField]
    private GameObject BarObj;

    /// <summary>
    /// The reward box.
    /// </summary>
    [SerializeField]
    private Transform RewardBox;

    /// <summary>
    /// The theme object.
    /// </summary>
    [SerializeField]
    private GameObject ThemeObj;

    /// <summary>
    /// The word root object.
    /// </summary>
    [SerializeField]
    private GameObject WordRootObj;

    /// <summary>
    /// The next button object.
    /// </summary>
    [SerializeField]
    private GameObject NextBtnObj;

    /// <summary>
    /// The RV button object.
    /// </summary>
    [SerializeField]
    private GameObject RVBtnObj;

    /// <summary>
    /// R-Vnext button object.
    /// </summary>
    [SerializeField]
    private GameObject RVNextBtnObj;

    /// <summary>
    /// The level single answer object.
    /// </summary>
    [SerializeField]
    private LevelSingleAnswerCenterUI LevelSingleAnswerObj;

    /// <summary>
    /// The single word item panle object.
    /// </summary>
    [SerializeField]
    private GameObject SingleWordItemPanleObj;

    /// <summary>
    /// The level multie answer object.
    /// </summary>
    [SerializeField]
    private LevelMultiAnswerCenterUI LevelMultieAnswerObj;

    /// <summary>
    /// The banner move panel object.
    /// </summary>
    [SerializeField]
    private GameObject BannerMovePanelObj;

    /// <summary>
    /// The front bar image.
    /// </summary>
    [SerializeField]
    private Image FrontBarImage;

    /// <summary>
    /// The bar text.
    /// </summary>
    [SerializeField]
    private Text BarText;

    /// <summary>
    /// The next button.
    /// </summary>
    [SerializeField]
    private Button NextBtn;

    /// <summary>
    /// The RV button.
    /// </summary>
    [SerializeField]
    private Button RVBtn;

    /// <summary>
    /// The RV label number.
    /// </summary>
    [SerializeField]
    private Text RVAddNumberLabel;

    /// <summary>
    /// The RV title label.
    /// </summary>
    [SerializeField]
    private Text RVTitleLabel;

    /// <summary>
    /// The RV next button.
    /// </summary>
    [SerializeField]
    private Button RVNextBtn;

    /// <summary>
    /// The RV rewar coin begin object.
    /// </summary>
    [SerializeField]
    private GameObject RVRewarCoinBeginObj;

    /// <summary>
    /// The gold object.
    /// </summary>
    [SerializeField]
    private GameObject GoldObj;

    /// <summary>
    /// The fly coin end postion.
    /// </summary>
    [SerializeField]
    private Transform FlyCoinEndPostion;

    /// <summary>
    /// The gold text.
    /// </summary>
    [SerializeField]
    private Text GoldText;

    /// <summary>
    /// The current UI data.
    /// </summary>
    private LevelCompleteUIData currentUIData;

    /// <summary>
    /// The top effect.
    /// </summary>
    private GameObject topEffect;

    /// <summary>
    /// The gold coin effect.
    /// </summary>
    private GameObject goldCoinEffect;

    /// <summary>
    /// The coin effect under the reward box.
    /// </summary>
    private GameObject coinObj;

    /// <summary>
    /// The move bo x last position.
    /// </summary>
    private Vector3 MoveBoXLastPosition;

    /// <summary>
    /// The next lock.
    /// </summary>
    private bool NextLock = false;

    /// <summary>
    /// The need show RV button.
    /// </summary>
    private bool NeedShowRVBtn = false;

    /// <summary>
    /// The now play RV.
    /// </summary>
    private bool NowPlayRV = false;

    /// <summary>
    /// The no thanks label tween.
    /// </summary>
    private Tweener noThanksLabelTween;

    /// <summary>
    /// The send reward.
    /// </summary>
    private bool sendReward = false;

    /// <summary>
    /// The UI data.
    /// </summary>
    private LevelCompleteUIData uiData;

    /// <summary>
    /// The level complete text path.
    /// </summary>
    private string levelCompleteTextPath = "JieSuan_01/Text";
    /// <summary>
    /// The screen adapt value.
    /// </summary>
    private float screenAdaptValue = 1334f / Screen.height;

    /// <summary>
    /// The level complete object start scale.
    /// </summary>
    [SerializeField]
    private float LevelCompleteObjStartScale = 0.4f;

    /// <summary>
    /// The level complete object scale duration.
    /// </summary>
    [SerializeField]
    private float LevelCompleteObjScaleDuration = 0.8f;

    /// <summary>
    /// The level complete object start fade.
    /// </summary>
    [SerializeField]
    private float LevelCompleteObjStartFade = 0;

    /// <summary>
    /// The level complete object fade duration.
    /// </summary>
    [SerializeField]
    private float LevelCompleteObjFadeDuration = 0.8f;

    /// <summary>
    /// The rewar coin object start scale.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjStartScale = 0.4f;

    /// <summary>
    /// The rewar coin object scale duration.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjScaleDuration = 0.8f;

    /// <summary>
    /// The rewar coin object start fade.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjStartFade = 0;

    /// <summary>
    /// The rewar coin object fade duration.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjFadeDuration = 0.8f;

    /// <summary>
    /// The rewar coin object wait.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjWait = 0.8f;

    /// <summary>
    /// The reward coin number show wait.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjNumShowWait = 0.8f;

    /// <summary>
    /// The reward coin number wait.
    /// </summary>
    [SerializeField]
    private float RewarCoinObjNumWait = 0.8f;

    /// <summary>
    /// The process bar object start scale.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjStartScale = 0.4f;

    /// <summary>
    /// The process bar object scale duration.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjScaleDuration = 0.8f;

    /// <summary>
    /// The process bar object start fade.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjStartFade = 0;

    /// <summary>
    /// The process bar object fade duration.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjFadeDuration = 0.8f;

    /// <summary>
    /// The process bar object wait.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjWait = 0.8f;

    /// <summary>
    /// The process bar object close.
    /// </summary>
    [SerializeField]
    private float ProcessBarObjClose = 1.2f;

    /// <summary>
    /// The bar colse wait.
    /// </summary>
    [SerializeField]
    private float BarColseWait = 0.8f;

    /// <summary>
    /// The theme object start scale.
    /// </summary>
    [SerializeField]
    private float ThemeObjStartScale = 0.4f;

    /// <summary>
    /// The theme object scale duration.
    /// </summary>
    [SerializeField]
    private float ThemeObjScaleDuration = 0.8f;

    /// <summary>
    /// The theme object start fade.
    /// </summary>
    [SerializeField]
    private float ThemeObjStartFade = 0;

    /// <summary>
    /// The theme object fade duration.
    /// </summary>
    [SerializeField]
    private float ThemeObjFadeDuration = 0.8f;

    /// <summary>
    /// The theme object wait.
    /// </summary>
    [SerializeField]
    private float ThemeObjWait = 0.8f;

    /// <summary>
    /// The word root object start scale.
    /// </summary>
    [SerializeField]
    private float WordRootObjStartScale = 0.4f;

    /// <summary>
    /// The word root object scale duration.
    /// </summary>
    [SerializeField]
    private float WordRootObjScaleDuration = 0.8f;

    /// <summary>
    /// The word root object start fade.
    /// </summary>
    [SerializeField]
    private float WordRootObjStartFade = 0;

    /// <summary>
    /// The word root object fade duration.
    /// </summary>
    [SerializeField]
    private float WordRootObjFadeDuration = 0.8f;

    /// <summary>
    /// The word root object wait.
    /// </summary>
    [SerializeField]
    private float WordRootObjWait = 0.8f;

    /// <summary>
    /// The level single answer object start scale.
    /// </summary>
    [SerializeField]
    private float LevelSingleAnswerObjStartScale = 0.4f;

    /// <summary>
    /// The level single answer object scale duration.
    /// </summary>
    [SerializeField]
    private float LevelSingleAnswerObjScaleDuration = 0.8f;

    /// <summary>
    /// The level single answer object start fade.
    /// </summary>
    [SerializeField]
    private float LevelSingleAnswerObjStartFade = 0;

    /// <summary>
    /// The level single answer object fade duration.
    /// </summary>
    [SerializeField]
    private float LevelSingleAnswerObjFadeDuration = 0.8f;

    /// <summary>
    /// The level single answer object wait.
    /// </summary>
    [SerializeField]
    private float LevelSingleAnswerObjWait = 0.8f;

    /// <summary>
    /// The next button object start scale.
    /// </summary>
    [SerializeField]
    private float NextBtnObjStartScale = 0.4f;

    /// <summary>
    /// The next button object scale duration.
    /// </summary>
    [SerializeField]
    private float NextBtnObjScaleDuration = 0.8f;

    /// <summary>
    /// The next button object start fade.
    /// </summary>
    [SerializeField]
    private float NextBtnObjStartFade = 0;

    /// <summary>
    /// The next button object fade duration.
    /// </summary>
    [SerializeField]
    private float NextBtnObjFadeDuration = 0.8f;

    /// <summary>
    /// The next button object wait.
    /// </summary>
    [SerializeField]
    private float NextBtnObjWait = 0.8f;

    /// <summary>
    /// The reward box move time.
    /// </summary>
    [SerializeField]
    private float RewardBoxMoveTime = 1.2f;

    /// <summary>
    /// The reward box move wait.
    /// </summary>
    [SerializeField]
    private float RewardBoxMoveWait = 1.2f;

    /// <summary>
    /// The no thanks delay time.
    /// </summary>
    private float NoThanksDelayTime = 0.8f;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        if (NextBtn != null)
        {
            NextBtn.onClick.AddListener(delegate ()
            {
                if (!NextLock)
                {
                    NextLock = true;
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    GotoNextLevel(true);
                }
            });
        }

        if (RVNextBtn != null)
        {
            RVNextBtn.onClick.AddListener(delegate ()
            {
                if (!NextLock)
                {
                    NextLock = true;
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    if (currentUIData.Reward > 0)
                    {
                        // With a reward pending, "no thanks" pays it through SendReward, which
                        // also moves on and plays the interstitial.
                        StartCoroutine(SendReward(true));
                    }
                    else
                    {
                        GotoNextLevel(true);
                    }
                }
            });
        }
        if (RVBtn != null)
        {
            RVBtn.onClick.AddListener(delegate ()
            {
                if (!NextLock)
                {
                    NextLock = true;
                    // NowPlayRV makes finishing fades reset to transparent and stops the "no
                    // thanks" button from appearing while the video runs.
                    NowPlayRV = true;

                    // 2018-5-17 因为广告可能加载失败, 放一个保险机制, 再过2秒之后游戏会自动解锁NextLock, 保证程序和用户可以继续操作
                    MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(2, delegate
                    {
                        try
                        {
                            NextLock = false;
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // Stopping the "no thanks" fade leaves that button at whatever alpha it had
                    // reached.
                    if (noThanksLabelTween != null)
                    {
                        noThanksLabelTween.Kill();
                    }

                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    MonoSingleton<GameViewController>.Instance.PlayLevelCompleteRewardVideo(uiData.LevelId,
                          MonoSingleton<GameViewController>.Instance.MaxRewardLevelId, RVCallback, RewardVideoViewType.RVLevelEnd);
                }
            });
        }
        // The box's scene position is recorded once here so ResetUI can restore it after the
        // pack-complete slide.
        MoveBoXLastPosition = RewardBox.localPosition;
    }

    /// <summary>
    /// UIs the init.
    /// </summary>
    /// <param name="data">Data.</param>
    public override void UIInit(IUIData data)
    {
        // NextLock stays true from here until ShowAnimation reveals a button, so taps during the
        // intro animations do nothing.
        sendReward = false;
        NextLock = true;
        noThanksLabelTween = null;
        NowPlayRV = false;
        NextBtnObj.SetActive(false);
        RVBtnObj.SetActive(false);
        RVNextBtnObj.SetActive(false);

        // The pooled coin effect is parented under RewardBox and reset to identity so it sits at
        // the box origin whatever transform it had when recycled.
        coinObj = GameObjectPoolManager.GetObj(ResourceManager.EffectPool("LevelCompletedUI_CurrencyAward"));
        coinObj.transform.parent = RewardBox.transform;
        coinObj.transform.localPosition = Vector3.zero;
        coinObj.transform.localRotation = Quaternion.identity;
        coinObj.transform.localScale = Vector3.one;

        RewarCoinObjNum.gameObject.SetAct(false);
        MonoSingleton<AudioManager>.Instance.PlayAudio("s_level_success");

        //Sets the UIData
        uiData = (LevelCompleteUIData)data;
        // NeedShowRVBtn starts from the data but is cleared below when the rating prompt is due,
        // so the rated-level check must stay after this assignment.
        NeedShowRVBtn = uiData.NeedShowRV;
        // RVAddTimes of exactly 1 selects the flat-bonus mode (RVAddNumber coins); any other value
        // selects the multiplier mode, e.g. RVAddTimes 3 with Reward 20 shows 60 and "x3".
        if (uiData.RVAddTimes != 1)
        {
            RVAddNumberLabel.text = GetRVLabelInfo("LevelCompleteUI_RVAddTimesText", uiData.RVAddTimes * uiData.Reward);
            RVTitleLabel.text = GetRVLabelInfo("LevelCompleteUI_RVInfoText", "x" + uiData.RVAddTimes.ToString());
        }
        else
        {
            RVAddNumberLabel.text = GetRVLabelInfo("LevelCompleteUI_RVNumberText", uiData.RVAddNumber);
            RVTitleLabel.text = GetRVLabelInfo("LevelCompleteUI_RVInfoText", uiData.RVAddNumber);
        }
        // The rating prompt is due when the previous level is the configured rate level and
        // "Rated" is still 0; on that screen the video button is suppressed so only the plain next
        // button appears. ShowAnimation repeats this same test, so both must change together.
        if ((uiData.LevelId - 1 == MonoSingleton<GameViewController>.Instance.GetRateUIData().LevelId) && PlayerPrefs.GetInt("Rated", 0) == 0)
        {
            NeedShowRVBtn = false;
        }

        this.currentUIData = uiData;

        // ChangeUIType must run before the progress bar and reward setup, because it repositions
        // RewarCoinObj and ProcessBarObj and rewrites uiData's type and answer list.
        ChangeUIType(uiData);

        // The bar first shows the count before this level, e.g. progress 5 of 10 starts at 4/10
        // with fill 0.4, and ShowAnimation tweens it up to 5/10.
        if (uiData.IsShowProgressBar)
        {
            // PackLevelCount of 0 would give a division by zero here; the float division yields
            // NaN or infinity rather than throwing.
            FrontBarImage.fillAmount = ((float)(uiData.PackLevelProgress - 1) / uiData.PackLevelCount);
            BarText.text = string.Format("{0}/{1}", uiData.PackLevelProgress - 1, uiData.PackLevelCount);
        }

        // With no level reward, the coin number and gold counter stay hidden; ShowAnimation then
        // skips the coin stage entirely.
        if (uiData.Reward <= 0)
        {
            RewarCoinObjNum.gameObject.SetActive(false);
            GoldObj.SetActive(false);
        }

        // GoldText is seeded with the stored total; PlayAnimation later parses this text, so it
        // must stay a plain integer string.
        GoldText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Golds].ToString();

        RewarCoinObjNum.text = "+" + uiData.Reward.ToString(); ;

        SingleWordItemPanleObj.SetActive(false);
        topEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(LevelCompleteObj.transform, "LevelCompletedUI_Top_01");
        // The effect's particles are layered against this window's MaxSortingOrder so they draw
        // relative to the window instead of behind or above everything.
        topEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        topEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();

        var titleText = topEffect.transform.Find(levelCompleteTextPath).GetComponent<Text>();
        if (ResourceManager.TextDataPool.ContainsKey("LevelCompleteUI_Text"))
        {
            TextData tempData = ResourceManager.TextDataPool["LevelCompleteUI_Text"];
            if (tempData != null)
            {
                Font tempFont = tempData.TextFont;
                if (tempFont != null)
                {
                    titleText.font = tempFont;
                }
                titleText.color = tempData.FontColor;
            }
        }
        // The font size is forced after the text data is applied, so the configured font and
        // colour can change but the size cannot.
        titleText.fontSize = 40;

        // Once "ComingSoon" is set the title shows LevelId itself, otherwise LevelId - 1; LevelId
        // here appears to already point one past the completed level.
        if (PlayerPrefs.GetInt("ComingSoon", 0) >= 1)
        {
            // This indexes the text pool without a ContainsKey check, so a missing
            // "LevelCompleteUI_Text" entry throws here even though the font block above tolerates
            // it.
            titleText.text = string.Format(ResourceManager.TextDataPool["LevelCompleteUI_Text"].Value, currentUIData.LevelId);
        }
        else
        {
            titleText.text = string.Format(ResourceManager.TextDataPool["LevelCompleteUI_Text"].Value, currentUIData.LevelId - 1);
        }

        topEffect.SetActive(true);
        goldCoinEffect = MonoSingleton<GameViewController>.Instance.CreateEffectObject(RewarCoinObj.transform, "LevelCompletedUI_CurrencyAward_02");
        goldCoinEffect.SetActive(true);
        goldCoinEffect.GetComponent<ParticleLayerSet>().TargetLayer = MaxSortingOrder;
        goldCoinEffect.GetComponent<ParticleLayerSet>().SetTargetLowLayer();
        StartCoroutine(ShowAnimation());
    }

    [SerializeField]
    private RectTransform rect;
    /// <summary>
    /// Shows the banner.
    /// </summary>
    /// <param name="bannerType">Banner type.</param>
    /// <param name="bannerHeight">Banner height.</param>
    public override void ShowBanner(BannerType bannerType, float bannerHeight)
    {
        BannerMovePanelObj.transform.localPosition = Vector3.zero;
        // When a banner height is reported the safe-area inset is used in raw pixels; with no
        // banner it is scaled by 1334 / Screen.height into reference units, e.g. an inset of 88 on
        // a 2668-pixel screen becomes 44.
        float safeAreaMinY = (bannerHeight > 0.01f ? 1 : screenAdaptValue) * Screen.safeArea.yMin;

        switch (bannerType)
        {
            case BannerType.Top:
                rect.offsetMin = Vector2.zero;
                // For a top banner the content's top edge is pushed down by banner height plus the
                // safe-area inset.
                rect.offsetMax = new Vector2(rect.offsetMin.x, -bannerHeight - safeAreaMinY);
                break;
            case BannerType.Bottom:
                // For a bottom banner the top edge only clears the safe area and the bottom edge
                // is raised by the banner height.
                rect.offsetMax = new Vector2(0, 0 - safeAreaMinY);
                rect.offsetMin = new Vector2(rect.offsetMin.x, bannerHeight);
                break;
        }
    }

    /// <summary>
    /// Closed this instance.
    /// </summary>
    public override void Closed()
    {
        // ResetUI hides every staged element so the next UIInit can replay the reveal from
        // scratch.
        ResetUI();
        BannerMovePanelObj.transform.localPosition = Vector3.zero;
        if (topEffect != null)
        {
            GameObjectPoolManager.Recycle(topEffect, true);
        }
        if (goldCoinEffect != null)
        {
            GameObjectPoolManager.Recycle(goldCoinEffect, true);
        }
        if (coinObj != null)
        {
            GameObjectPoolManager.Recycle(coinObj, true);
        }
    }

    /// <summary>
    /// Resets the UI.
    /// </summary>
    private void ResetUI()
    {
        RewardBox.gameObject.SetActive(false);
        LevelCompleteObj.SetActive(false);
        RewarCoinObj.SetActive(false);
        ProcessBarObj.SetActive(false);
        // The bar is re-enabled because a completed pack hides it in ShowAnimation.
        BarObj.SetActive(true);
        RewardBox.gameObject.SetActive(true);
        // The reward box is returned to the position captured in Start, undoing the slide to x = 0
        // done when a pack completes.
        RewardBox.localPosition = MoveBoXLastPosition;
        ThemeObj.SetActive(false);
        WordRootObj.SetActive(false);
        NextBtnObj.SetActive(false);
        RVBtnObj.SetActive(false);
        RVNextBtnObj.SetActive(false);
        LevelSingleAnswerObj.gameObject.SetActive(false);
        LevelMultieAnswerObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the single animation.
    /// </summary>
    /// <returns>The single animation.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="startObjScale">Start object scale.</param>
    /// <param name="objScaleDuration">Object scale duration.</param>
    /// <param name="startObjFade">Start object fade.</param>
    /// <param name="objFadeDuration">Object fade duration.</param>
    private Tweener ShowSingleAnimation(GameObject obj, float startObjScale, float objScaleDuration, float startObjFade, float objFadeDuration)
    {
        // Each element is shown scaled down and transparent, then tweened to scale 1 and alpha 1;
        // the object needs a CanvasGroup or GetComponent returns null and this throws.
        obj.SetActive(true);
        obj.transform.localScale = new Vector3(startObjScale, startObjScale, startObjScale);
        obj.transform.DOScale(1f, objScaleDuration);
        obj.GetComponent<CanvasGroup>().alpha = startObjFade;
        // Only the fade tween is returned, so killing it leaves the scale tween running.
        return obj.GetComponent<CanvasGroup>().DOFade(1, objFadeDuration).OnComplete(delegate
        {
            // If a rewarded video started while this fade ran, the element is set back to its
            // start alpha; RVCallback restores alpha 1 afterwards.
            if (NowPlayRV)
            {
                obj.GetComponent<CanvasGroup>().alpha = startObjFade;
            }
        });
    }
    /// <summary>
    /// Shows the animation.
    /// </summary>
    /// <returns>The animation.</returns>
    private IEnumerator ShowAnimation()
    {
        ShowSingleAnimation(LevelCompleteObj, LevelCompleteObjStartScale, LevelCompleteObjScaleDuration, LevelCompleteObjStartFade, LevelCompleteObjFadeDuration);

        // ChangeUIType always forces the Single type, so with current data the Multi branch does
        // not run.
        if (currentUIData.LevelCompleteUIType == LevelCompleteUIType.Multi)
        {
            yield return new WaitForSeconds(ThemeObjWait);
            ShowSingleAnimation(ThemeObj, ThemeObjStartScale, ThemeObjScaleDuration, ThemeObjStartFade, ThemeObjFadeDuration);
            yield return new WaitForSeconds(WordRootObjWait);
            ShowSingleAnimation(WordRootObj, WordRootObjStartScale, WordRootObjScaleDuration, WordRootObjStartFade, WordRootObjFadeDuration);
        }
        else
        {
            yield return new WaitForSeconds(LevelSingleAnswerObjWait);
            ShowSingleAnimation(SingleWordItemPanleObj.gameObject, LevelSingleAnswerObjStartScale, LevelSingleAnswerObjScaleDuration, LevelSingleAnswerObjStartFade, LevelSingleAnswerObjFadeDuration);
        }

        if (currentUIData.IsShowProgressBar)
        {
            yield return new WaitForSeconds(ProcessBarObjWait);
            ProcessBarObj.SetActive(true);
            ProcessBarObj.transform.localScale = new Vector3(ProcessBarObjStartScale, ProcessBarObjStartScale, ProcessBarObjStartScale);
            ProcessBarObj.GetComponent<CanvasGroup>().alpha = ProcessBarObjStartFade;
            ProcessBarObj.transform.DOScale(1f, ProcessBarObjScaleDuration);
            // The fill and label advance only after the bar has faded in, so the player sees the
            // progress step happen.
            ProcessBarObj.GetComponent<CanvasGroup>().DOFade(1, ProcessBarObjFadeDuration).OnComplete(delegate
            {
                FrontBarImage.DOFillAmount((float)currentUIData.PackLevelProgress / currentUIData.PackLevelCount, 0.5f).SetEase(Ease.Linear);
                BarText.text = string.Format("{0}/{1}", currentUIData.PackLevelProgress, currentUIData.PackLevelCount);
            });
            // A finished pack hides the bar and slides the reward box to the centre; the two waits
            // give the fill tween time to land first.
            if (currentUIData.PackLevelProgress == currentUIData.PackLevelCount)
            {
                yield return new WaitForSeconds(BarColseWait);
                BarObj.SetActive(false);
                yield return new WaitForSeconds(RewardBoxMoveWait);
                RewardBox.DOLocalMoveX(0, RewardBoxMoveTime);
            }
        }
        else
        {
            ProcessBarObj.SetActive(false);
        }

        if (currentUIData.Reward > 0)
        {
            yield return new WaitForSeconds(RewarCoinObjWait);
            ShowSingleAnimation(RewarCoinObj, RewarCoinObjStartScale, RewarCoinObjScaleDuration, RewarCoinObjStartFade, RewarCoinObjFadeDuration);
            // The box is hidden as soon as the coin panel starts to appear, and the open sound
            // follows after 0.75 seconds.
            RewardBox.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.75f);
            MonoSingleton<AudioManager>.Instance.PlayAudio("openBox");
            yield return new WaitForSeconds(RewarCoinObjNumShowWait);
            RewarCoinObjNum.gameObject.SetActive(true);

            // Coins are paid here only when no video offer is shown; with the offer, payment
            // happens later in SendReward through one of the two buttons.
            if (!NeedShowRVBtn)
            {
                // This waits for the difference of the two inspector values; if
                // RewarCoinObjNumWait is not larger, the wait is zero or negative and finishes at
                // once.
                yield return new WaitForSeconds(RewarCoinObjNumWait - RewarCoinObjNumShowWait);
                GoldObj.SetActive(true);
                MonoSingleton<GameViewController>.Instance.AddGlod(RewarCoinObj.transform, FlyCoinEndPostion, GTAGoldGetType.LevelWin, currentUIData.Reward, null);//飞金币动画
                RefreshGlod();
            }
        }

        if ((currentUIData.LevelId - 1 == MonoSingleton<GameViewController>.Instance.GetRateUIData().LevelId) && PlayerPrefs.GetInt("Rated", 0) == 0)
        {
            // "Rated" is set before showing RateUI, so the prompt appears at most once regardless
            // of what the player does there.
            PlayerPrefs.SetInt("Rated", 1);
            MonoSingleton<GameViewController>.Instance.Show("RateUI");
        }

        yield return new WaitForSeconds(NextBtnObjWait);
        if (NeedShowRVBtn)
        {
            // Scale duration 0 and start scale 1 make the buttons appear at full size and only
            // fade in. The buttons are unlocked here, once a button is visible.
            ShowSingleAnimation(RVBtnObj.gameObject, 1f, 0f, NextBtnObjStartFade, NextBtnObjFadeDuration);
            NextLock = false;
            yield return new WaitForSeconds(NoThanksDelayTime);
            // The "no thanks" button is skipped if the player already started a video during the
            // delay.
            if (!NowPlayRV)
            {
                noThanksLabelTween = ShowSingleAnimation(RVNextBtnObj.gameObject, 1f, 0f, NextBtnObjStartFade, NextBtnObjFadeDuration);
            }
        }
        else
        {
            ShowSingleAnimation(NextBtnObj.gameObject, 1f, 0f, NextBtnObjStartFade, NextBtnObjFadeDuration);
            NextLock = false;
        }
        // This is set at the end of the sequence and is passed to the video call, so it reflects
        // the level whose screen finished animating.
        MonoSingleton<GameViewController>.Instance.MaxRewardLevelId = currentUIData.LevelId;
    }

    /// <summary>
    /// Changes the type of the UI.
    /// </summary>
    /// <param name="uiData">User interface data.</param>
    private void ChangeUIType(LevelCompleteUIData uiData)
    {
        // Fixed local positions are reapplied on every init because other layouts may have moved
        // these panels.
        RewarCoinObj.transform.localPosition = new Vector3(0, 94, 0);
        ProcessBarObj.transform.localPosition = new Vector3(0, 80, 0);
        // The type is overwritten to Single and the answer list emptied on the shared data object,
        // so callers see these changes too.
        uiData.LevelCompleteUIType = LevelCompleteUIType.Single;
        uiData.AnswerList.Clear();
        switch (uiData.LevelCompleteUIType)
        {
            case LevelCompleteUIType.Multi:
                LevelSingleAnswerObj.gameObject.SetActive(false);
                LevelMultieAnswerObj.gameObject.SetActive(true);
                LevelMultieAnswerObj.InitUI(new LevelConpleteCenterUIData { AnswerList = uiData.AnswerList, Reward = uiData.Reward, Clue = uiData.Clue });
                break;
            case LevelCompleteUIType.Single:
                LevelSingleAnswerObj.gameObject.SetActive(true);
                LevelMultieAnswerObj.gameObject.SetActive(false);
                LevelSingleAnswerObj.InitUI(new LevelConpleteCenterUIData { AnswerList = uiData.AnswerList, Reward = uiData.Reward });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Refreshs the glod.
    /// </summary>
    public void RefreshGlod()
    {
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// Plaies the animation.
    /// </summary>
    /// <returns>The animation.</returns>
    IEnumerator PlayAnimation()
    {
        // The counter waits one second so the flying coins arrive before it counts up.
        yield return new WaitForSeconds(1);
        float ani = 0;

        for (int i = 0; i < 10; i++)
        {
            ani = ani + 0.1f;
            yield return new WaitForSeconds(0.025f);
            // Each step lerps from the value currently shown, so the counter eases toward the
            // total over ten steps of 0.025 seconds; the final line sets the exact value that
            // integer truncation may miss.
            int shownGold = (int)Mathf.Lerp(int.Parse(GoldText.text), (MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Golds]), ani);
            GoldText.text = shownGold.ToString();
        }
        GoldText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Golds].ToString();
    }

    /// <summary>
    /// RVs the calback.
    /// </summary>
    /// <param name="result">Result.</param>
    private void RVCallback(RewardVideoStatus result)
    {
        switch (result)
        {
            case RewardVideoStatus.RewardCompleted:
                // After a completed video the buttons stay locked while the bonus is paid and the
                // next level loads.
                NextLock = true;
                RVBtnObj.GetComponent<CanvasGroup>().alpha = 1f;
                RVNextBtnObj.GetComponent<CanvasGroup>().alpha = 1f;
                StartCoroutine(SendReward(false));
                break;
            // A cancelled video or another ad becoming ready unlocks the buttons so the player can
            // choose again.
            case RewardVideoStatus.AnotherReady:
            case RewardVideoStatus.RewardCanceled:
                NextLock = false;
                NowPlayRV = false;
                RVBtnObj.GetComponent<CanvasGroup>().alpha = 1f;
                RVNextBtnObj.GetComponent<CanvasGroup>().alpha = 1f;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends the reward.
    /// </summary>
    /// <returns>The reward.</returns>
    /// <param name="needInsertAD">If set to <c>true</c> need insert a.</param>
    private IEnumerator SendReward(bool needInsertAD)
    {
        // sendReward ensures the reward is paid once per screen even if both the video callback
        // and the "no thanks" button reach here.
        if (sendReward)
        {
            yield break;
        }
        sendReward = true;
        GoldObj.SetActive(true);
        RefreshGlod();
        int tempRewardNum = 0;
        // After a completed video in flat-bonus mode the fixed RVAddNumber is paid, and the level
        // reward itself is not added here; "no thanks" pays the level reward in either mode.
        if (currentUIData.RVAddTimes == 1 && !needInsertAD)
        {
            tempRewardNum = currentUIData.RVAddNumber;
            RewarCoinObjNum.text = "+" + tempRewardNum.ToString();
            MonoSingleton<GameViewController>.Instance.AddGlod(RVRewarCoinBeginObj.transform, FlyCoinEndPostion, GTAGoldGetType.LevelWinWithAd, tempRewardNum, null);  //飞金币动画
        }
        else if (needInsertAD)
        {
            tempRewardNum = currentUIData.Reward;
            MonoSingleton<GameViewController>.Instance.AddGlod(RewarCoinObj.transform, FlyCoinEndPostion, GTAGoldGetType.LevelWin, tempRewardNum, null);  //飞金币动画
        }
        else
        {
            // After a completed video in multiplier mode the whole multiplied sum is paid at once,
            // e.g. 20 times 3 gives 60.
            tempRewardNum = currentUIData.Reward * currentUIData.RVAddTimes;
            RewarCoinObjNum.text = "+" + tempRewardNum.ToString();
            MonoSingleton<GameViewController>.Instance.AddGlod(RewarCoinObj.transform, FlyCoinEndPostion, GTAGoldGetType.LevelWinWithAd, tempRewardNum, null);    //飞金币动画
        }

        yield return new WaitForSeconds(RewarCoinObjNumWait - RewarCoinObjNumShowWait);
        // The long wait, six times NextBtnObjWait, lets the coin flight and counter finish before
        // the level changes.
        yield return new WaitForSeconds(NextBtnObjWait * 6);
        GotoNextLevel(needInsertAD);
    }
    /// <summary>
    /// Gotoes the next level.
    /// </summary>
    /// <param name="needInsertAD">If set to <c>true</c> need insert a.</param>           
    private void GotoNextLevel(bool needInsertAD)
    {
        // The "coming soon" screen replaces the next level only when all levels are cleared and
        // the flag is set; then no interstitial is played.
        if (MonoSingleton<GameViewController>.Instance.IsClearance() && PlayerPrefs.GetInt("ComingSoon", 0) >= 1)
        {
            MonoSingleton<GameViewController>.Instance.Show("ComingSoonUI");
        }
        else
        {
            Debug.Log("currentUIData.LevelId----->" + currentUIData.LevelId);
            MonoSingleton<GameViewController>.Instance.UpdateHiCPAd();
            MonoSingleton<GameViewController>.Instance.PlayGame(currentUIData.LevelId);
            // The interstitial is requested after PlayGame starts the next level, and only on the
            // paths that did not just show a rewarded video.
            if (needInsertAD)
            {
                MonoSingleton<GameViewController>.Instance.PlayInsertAds();
            }
        }
    }

    /// <summary>
    /// Sets the RV label info.
    /// </summary>
    /// <returns>The RV label info.</returns>
    /// <param name="key">Key.</param>
    /// <param name="number">Number.</param>
    private string GetRVLabelInfo(string key, int number)
    {
        // A missing text key yields an empty label instead of throwing.
        if (!ResourceManager.TextDataPool.ContainsKey(key))
        {
            return string.Empty;
        }

        return string.Format(ResourceManager.TextDataPool[key].Value, number.ToString());
    }
    /// <summary>
    /// Sets the RV label info.
    /// </summary>
    /// <returns>The RV label info.</returns>
    /// <param name="key">Key.</param>
    /// <param name="number">Number.</param>
    private string GetRVLabelInfo(string key, string number)
    {
        if (!ResourceManager.TextDataPool.ContainsKey(key))
        {
            return string.Empty;
        }

        return string.Format(ResourceManager.TextDataPool[key].Value, number);
    }
}
