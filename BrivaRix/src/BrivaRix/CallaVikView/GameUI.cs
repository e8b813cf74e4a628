/*
 * Drives the in-game play screen: it lays out its layers around banner ads and the safe area,
 * fills the bottom buttons, background and theme label from the data passed in, and forwards
 * button clicks to the play controller. UIInit builds the top tips bar and the mini turntable
 * once, then applies the data and registers the screen with PlayViewController; UIDataChanged only
 * reapplies the data. Update runs two timers, one replaying the hint button effect and one
 * rechecking whether the free-coin button may show. GetBaseLayer derives the sorting orders of the
 * child canvases from this canvas, and the background particles are layered against that result.
 */
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using System;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

namespace BrivaRix.CallaVikView
{
    public class GameUI : UIWindowBase
    {
        public Transform CardParent;
        public Transform KeyboardParent;
        public Transform ComboParent;

        public PlayMapController mapCtrl;
        public PlayKeyboardController keyboardCtrl;

        public Image HintBtn;
        public Image DiscardBtn;
        public Image CleanInputBtn;

        public Text ThemeLabel;
        public Image ThemeBg;

        public Text HintCostLabel;
        public Text DiscardCostLabel;
        public Text HintItemNumberLabel;
        public Text DiscardItemNumberLabel;

        public Image HintButtonIcon;

        /// <summary>
        /// 顶层
        /// </summary>
        public RectTransform TopLayer;

        /// <summary>
        /// 中间
        /// </summary>
        public RectTransform MiddleLayer;

        /// <summary>
        /// 下层
        /// </summary>
        public RectTransform BottomLayer;

        /// <summary>
        /// 上层可移动部位
        /// </summary>
        public RectTransform TopMoveLayer;

        /// <summary>
        /// 下层可移动部位
        /// </summary>
        public RectTransform BottomMoveLayer;

        public Image BgImage;

        public Canvas selfCanvas;
        public Canvas BgCanvas;
        public Canvas UICanvas;
        public Canvas CoordinatesCanvas;

        public Text DiscardTitle;
        public Text HintTitle;

        public GameObject FreeCoinBtn;

        /// <summary>
        /// While this flag is set, Update counts nowHintTime up and plays the hint effect each time
        /// it passes maxHintTime seconds; the flag follows the data's HintShow.
        /// </summary>
        private bool makeHintAnimLock;
        private float maxHintTime = 15.0f;
        private float nowHintTime = 0.0f;

        /// <summary>
        /// While this flag is set, Update rechecks the free-coin button every maxFreeCoinTime
        /// seconds; UIInit and UIDataChanged set it and Closed clears it.
        /// </summary>
        private bool makeFreeCoinAnimLock;
        private float maxFreeCoinTime = 5.0f;
        private float nowFreeCoinTime = 0.0f;

        //屏幕适配参数
        private float screenAdaptValue => 1334.0f / Screen.height;

        //顶部提示
        private TopTipsUI topTipsUI;

        //迷你圆桌
        //初始位置
        public Transform miniTruntableBegin;

        //结束位置
        public Transform miniTruntableEnd;

        /// <summary>
        /// 开关时间
        /// </summary>
        public float miniTruntableMovetime;

        /// <summary>
        /// 开关曲线
        /// </summary>
        public AnimationCurve miniTruntableAnimationCurve;

        public Transform turntableParent;
        private TurntableMiniUI turntableMiniUI;

        /// <summary>
        /// The canvas is read here so that GetBaseLayer can take its sorting order from it.
        /// </summary>
        void Start()
        {
            selfCanvas = gameObject.GetComponent<Canvas>();
        }

        void Update()
        {
            //检测特效状态
            if (makeHintAnimLock)
            {
                nowHintTime += Time.deltaTime;
                // The check is strictly greater than, so the effect first plays once more than 15
                // seconds have built up; the counter is then set back to 0 and counts again from
                // there.
                if (nowHintTime > maxHintTime)
                {
                    nowHintTime = 0;
                    SetHintEffect();
                }
            }

            if (makeFreeCoinAnimLock)
            {
                nowFreeCoinTime += Time.deltaTime;
                if (nowFreeCoinTime > maxFreeCoinTime)
                {
                    nowFreeCoinTime = 0;
                    SetFreeShow();
                }
            }
        }

        public override void UIInit(IUIData playUIData)
        {
            // The top tips bar must exist before SetUI, which calls topTipsUI.InitUI on it.
            SetTopTipUI();

            // This call must come before SetUI: it builds the turntable only while
            // tempGameMainUIData is still null, and SetUI sets that field, so later calls do
            // nothing.
            SetMiniTurntable();

            SetUI((GameMainUIData)playUIData);
            MonoSingleton<PlayViewController>.Instance.RegistPlayUI(this, mapCtrl, keyboardCtrl);

            makeFreeCoinAnimLock = true;
            HintBtn.color = Color.white;
        }

        public override void UIDataChanged(IUIData playUIData)
        {
            makeFreeCoinAnimLock = true;
            SetUI((GameMainUIData)playUIData);
        }

        /// <summary>
        /// The banner only counts when PlayViewController.OwnAD() returns true; otherwise the type
        /// stays None. The layout is redone only when the type differs from NowAdType, using the
        /// safe area's bottom edge as the top safe area value.
        /// </summary>
        public override void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            BannerAdPosType posType = BannerAdPosType.None;
            //是否由广告屏蔽
            if (MonoSingleton<PlayViewController>.Instance.OwnAD())
            {
                switch (bannerType)
                {
                    case BannerType.Bottom:
                        posType = BannerAdPosType.Bottom;
                        break;
                    case BannerType.Top:
                        posType = BannerAdPosType.Top;
                        break;
                    default:
                        break;
                }
            }

            if (posType != NowAdType)
            {
                SetLayoutForAd(posType, (int)bannerHeight, (int)Screen.safeArea.yMin);
            }
        }

        public override void Closed()
        {
            makeFreeCoinAnimLock = false;
            base.Closed();
        }

        public void ShowFreeCoin()
        {
            if (FreeCoinBtn != null)
            {
                FreeCoinBtn.SetAct(true);
            }
        }

        public void CloseFreeCoin()
        {
            if (FreeCoinBtn != null)
            {
                FreeCoinBtn.SetAct(false);
            }
        }

        #region 私有方法

        /// <summary>
        /// The data is saved first, which also marks the screen as set up for SetMiniTurntable.
        /// Then the top tips bar is put into level mode and the theme background, ad layout,
        /// background, bottom buttons and theme text are applied in turn.
        /// </summary>
        private void SetUI(GameMainUIData playUIData)
        {
            tempGameMainUIData = playUIData;
            topTipsUI.InitUI(TopTipsUI.TopTipUIType.LevelUI);


            ThemeBg.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GameUI_ThemeBg_Climber");
            SetLayoutForAd(playUIData.BannerAdPosType, playUIData.BannerHeight, playUIData.TopSafeArea);
            SetBackground(playUIData.LevelId, playUIData.BgResourcesId);
            SetBottomBtnState(playUIData);
            SetThemeInfo(playUIData.ThemeInfo);
        }

        /// <summary>
        /// 设置顶部提示
        /// </summary>
        private void SetTopTipUI()
        {
            // The bar is created only once, and only when the prefab pool has a "TopTipsUI" entry;
            // if it is never created, topTipsUI stays null for LockMenu and SetUI.
            if (topTipsUI == null && ResourceManager.PrefabPool.ContainsKey("TopTipsUI"))
            {
                GameObject topTip = GameObjectPoolManager.GetObj(ResourceManager.PrefabPool["TopTipsUI"]);
                if (topTip != null)
                {
                    topTipsUI = topTip.GetComponent<TopTipsUI>();
                    topTip.transform.SetParent(TopMoveLayer);
                    topTip.transform.SetAsFirstSibling();
                    topTip.transform.localPosition = Vector3.zero;
                    topTip.transform.localScale = Vector3.one;

                    RectTransform rectTransform = topTip.transform as RectTransform;
                    // Setting the left and right offsets to zero while keeping the vertical
                    // offsets stretches the bar across the full width of TopMoveLayer.
                    rectTransform.offsetMin = new Vector2(0, rectTransform.offsetMin.y);
                    rectTransform.offsetMax = new Vector2(0, rectTransform.offsetMax.y);
                }
            }
        }

        /// <summary>
        /// 设置迷你圆桌
        /// </summary>
        private void SetMiniTurntable()
        {
            if (tempGameMainUIData == null)
            {
                // The start and end points, time and curve set in the Inspector go into the data
                // that tells the turntable how to slide into view.
                TurntableMiniUIData turntableMiniUIData = new TurntableMiniUIData();
                turntableMiniUIData.StartPoint=miniTruntableBegin;
                turntableMiniUIData.EndPoint = miniTruntableEnd;
                turntableMiniUIData.ShowAnimationTime = miniTruntableMovetime;
                turntableMiniUIData.ShowAnimationCurve = miniTruntableAnimationCurve;

                if (ResourceManager.PrefabPool.ContainsKey("TurntableMiniUI"))
                {
                    GameObject turntableMiniUI = GameObjectPoolManager.GetObj(ResourceManager.PrefabPool["TurntableMiniUI"]);

                    if (turntableMiniUI != null)
                    {
                        this.turntableMiniUI = turntableMiniUI.GetComponent<TurntableMiniUI>();
                        this.turntableMiniUI.UIInit(turntableMiniUIData);
                        this.turntableMiniUI.SetParent(turntableParent);                    
                    }
                }
            }
        }

        public TurntableMiniUI GetMiniTurntableCtrl( )
        {
            return turntableMiniUI;
        }

        /// <summary>
        /// Each item button shows one of two badges. If the player owns at least one of the item,
        /// the owned-count badge shows and the title sits at y 0. If they own none, the cost badge
        /// shows instead and the title moves up to y 14.
        /// </summary>
        private void SetBottomBtnState(GameMainUIData playUIData)
        {
            //橡皮擦
            CleanInputBtn.gameObject.SetAct(playUIData.CleanInputShow);
            //提示
            HintBtn.gameObject.SetAct(playUIData.HintShow);
            HintCostLabel.text = playUIData.HintCost.ToString();
            HintItemNumberLabel.text = playUIData.OwnHintNum.ToString();
            if (playUIData.OwnHintNum > 0)
            {
                HintTitle.rectTransform.anchoredPosition = new Vector2(HintTitle.rectTransform.anchoredPosition.x, 0);
                HintCostLabel.transform.parent.gameObject.SetAct(false);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                HintTitle.rectTransform.anchoredPosition = new Vector2(HintTitle.rectTransform.anchoredPosition.x, 14);
                HintCostLabel.transform.parent.gameObject.SetAct(true);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(false);

            }

            // The hint timer in Update only runs while the hint button is shown.
            makeHintAnimLock = playUIData.HintShow;

            //丢弃
            DiscardBtn.gameObject.SetAct(playUIData.DiscardShow);
            DiscardCostLabel.text = playUIData.DiscardCost.ToString();
            DiscardItemNumberLabel.text = playUIData.OwnDiscardNum.ToString();
            if (playUIData.OwnDiscardNum > 0)
            {
                DiscardTitle.rectTransform.anchoredPosition = new Vector2(DiscardTitle.rectTransform.anchoredPosition.x, 0);
                DiscardCostLabel.transform.parent.gameObject.SetAct(false);
                DiscardItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                DiscardTitle.rectTransform.anchoredPosition = new Vector2(DiscardTitle.rectTransform.anchoredPosition.x, 14);
                DiscardCostLabel.transform.parent.gameObject.SetAct(true);
                DiscardItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }
        }

        /// <summary>
        /// The middle layer is scaled by GetScale and then moved so it stays centred between the
        /// top and bottom strips. In the None and Bottom cases the safe area is first converted by
        /// screenAdaptValue; in the Top case it is used as passed. For example, with a Bottom
        /// banner of height 100 and a converted safe area of 44, BottomLayer goes to y 100 and
        /// MiddleLayer to (100 − 44) × 0.5 = 28.
        /// </summary>
        private void SetLayoutForAd(BannerAdPosType adType, int height, int TopSafeArea)
        {
            NowAdType = adType;

            // The guide controller is given the same scale, so its layout matches the scaled
            // middle layer.
            float scale = GetScale();

            MiddleLayer.localScale = new Vector3(scale, scale, 1);
            Singleton<GuideController>.Instance.SetScale(scale);

            int bottomBarProtectHeight = 0; //传统虚拟按键空间            

            switch (adType)
            {
                case BannerAdPosType.None:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, bottomBarProtectHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-TopSafeArea + bottomBarProtectHeight) * 0.5f);
                    break;
                case BannerAdPosType.Top:
                    TopLayer.anchoredPosition = new Vector2(0, -height);
                    BottomLayer.anchoredPosition = new Vector2(0, bottomBarProtectHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-height - TopSafeArea + bottomBarProtectHeight) * 0.5f);
                    break;
                case BannerAdPosType.Bottom:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, height + bottomBarProtectHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (height - TopSafeArea + bottomBarProtectHeight) * 0.5f);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Nothing happens if the image controller has no entry for BgResourcesId, if it returns no
        /// sprite, or if the current sprite has the same name as the new one. That last check keeps
        /// the same background from restarting its particles.
        /// </summary>
        private void SetBackground(int levelId, string BgResourcesId)
        {
            if (Singleton<PlayViewImageController>.Instance.ContainsKey(BgResourcesId))
            {
                Sprite bgSprite = Singleton<PlayViewImageController>.Instance.GetImage(BgResourcesId);

                if (bgSprite != null)
                {
                    if (BgImage.sprite != null)
                    {
                        if (BgImage.sprite.name == bgSprite.name)
                        {
                            return;
                        }
                    }

                    BgImage.sprite = bgSprite;

                    // Children are recycled from the last index down, so the remaining indices
                    // stay valid even if a recycled child leaves this transform.
                    for (int i = BgImage.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObjectPoolManager.Recycle(BgImage.transform.GetChild(i).gameObject);
                    }

                    int BaseLayer = GetBaseLayer();
                    //替换背景为不播新播，所以等两帧更换后
                    MonoSingleton<TimeUpdateMgr>.Instance.AddWaitFrameToPlay(2, new Action(
                        delegate {
                            // The base layer is read again inside the callback because the canvas
                            // sorting order may have changed during the two frames. The particles
                            // are placed at base − 3, the same order GetBaseLayer gives BgCanvas.
                            BaseLayer = GetBaseLayer();
                            Singleton<PlayViewEffectController>.Instance.AddBgParticleAndTargetLayer(BgImage.transform, BgResourcesId,BaseLayer-3);
                        }));
                }
            }
        }

        private void SetFreeCoinPos()
        {

        }

        public Transform GetComboParent()
        {
            return ComboParent;
        }

        /// <summary>
        /// Reading the base layer also resets the child canvases relative to this canvas. For
        /// example, a sorting order of 10 gives BgCanvas 7, UICanvas 15 and CoordinatesCanvas 18,
        /// and 10 is returned.
        /// </summary>
        public int GetBaseLayer()
        {
            int tempLayer = selfCanvas.sortingOrder;

            BgCanvas.sortingOrder = tempLayer - 3;
            UICanvas.sortingOrder = tempLayer + 5;
            CoordinatesCanvas.sortingOrder = tempLayer + 8;

            return tempLayer;
        }

        public void SetThemeInfo(string themeInfo, bool unLockAndShowAnim = false)
        {
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_ThemeText", ref ThemeLabel, true, true, true);
            ThemeLabel.text = themeInfo;
            // The background is sized to the label's preferred width plus 30, so it fits the text
            // with some padding; its height is kept.
            ThemeBg.rectTransform.sizeDelta = new Vector2(ThemeLabel.preferredWidth + 30, ThemeBg.rectTransform.sizeDelta.y);
        }

        public void LockMenu(bool state)
        {
            // This depends on topTipsUI having been created by SetTopTipUI during UIInit.
            topTipsUI.ShiledButtonClick(state);
        }

        /// <summary>
        /// This version leaves out the safe area. The middle layer moves by half the banner height,
        /// down for a top banner and up for a bottom one.
        /// </summary>
        private void SetLayoutForAd(BannerAdPosType adType, int height)
        {
            float scale = GetScale();

            MiddleLayer.localScale = new Vector3(scale, scale, 1);
            Singleton<GuideController>.Instance.SetScale(scale);

            switch (adType)
            {
                case BannerAdPosType.None:
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = Vector2.zero;
                    MiddleLayer.anchoredPosition = Vector2.zero;
                    break;
                case BannerAdPosType.Top:
                    TopLayer.anchoredPosition = new Vector2(0, -height);
                    BottomLayer.anchoredPosition = Vector2.zero;
                    MiddleLayer.anchoredPosition = new Vector2(0, -(height) * 0.5f);
                    break;
                case BannerAdPosType.Bottom:
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, (height));
                    MiddleLayer.anchoredPosition = new Vector2(0, (height) * 0.5f);
                    break;
                default:
                    break;
            }
        }
        //设置UIScale

        private float GetScale()
        {
            float scale = 1;

            CanvasScaler cs = GetComponentInParent<CanvasScaler>();

            Vector2 screenRect = (cs.transform as RectTransform).sizeDelta;
            Vector2 designRect = cs.referenceResolution;

            float screenFix = screenRect.y / screenRect.x;
            float designFix = designRect.y / designRect.x;

            if (screenFix > designFix)
            {
                scale = designRect.y * screenRect.x / (designRect.x * screenRect.y);
            }
            else
            {
                scale = 1;
            }

            return scale;
        }

        private void SetHintEffect()
        {
            // The icon is made almost fully transparent while the 3-second particle plays over it;
            // the callback sets it back to opaque white afterwards.
            HintButtonIcon.color = new Color(1f, 1f, 1f, 0.003921569f);
            Singleton<PlayViewEffectController>.Instance.AddParticle(HintButtonIcon.transform, "PlayUI_HintTips_02",3.0f,   
                ()=> { HintButtonIcon.color = Color.white; });
        }      

        private void SetFreeShow()
        {
            // Whether the button shows is decided entirely by PlayViewController; this method only
            // turns its result into a show or hide.
            if (MonoSingleton<PlayViewController>.Instance.CanShowFreeCoin())
            {
                ShowFreeCoin();
            }
            else
            {
                CloseFreeCoin();
            }
        }

        #endregion

        /// <summary>
        /// Holds the last data applied by SetUI; while it is null, UIInit has not yet applied any
        /// data.
        /// </summary>
        GameMainUIData tempGameMainUIData;
        /// <summary>
        /// Holds the banner position of the current layout, so ShowBanner can skip a relayout when
        /// nothing has changed.
        /// </summary>
        BannerAdPosType NowAdType;

        public TopTipsUI GetTopTipsUI()
        {
            return topTipsUI;
        }

        #region 按钮事件
        //提示按钮
        public void OnClickHint()
        {
            // A click sets the idle timer back to zero, so the hint effect only replays after a
            // further 15 seconds without a hint click.
            nowHintTime = 0;
            MonoSingleton<PlayViewController>.Instance.OnClickHint();
        }
        //抛弃按钮
        public void OnClickDiscard()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickDiscard();
        }
        //擦除按钮
        public void OnClickCleanInput()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickCleanInput();
        }
        //领取金币按钮
        public void OnClickFreeCoin()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickFreeCoin();
        }

        #endregion
    }
}
