/*
 * Guide overlay window that lifts chosen game cells above a dimming layer, shows an instruction
 * panel and animates a pointing hand. Start hides everything and registers with GuideController.
 * ShowGuide stores the guide info and cell list, places its three canvases above every other
 * canvas, then runs ShowUI: it picks dismiss controls by close type, scales and offsets the layers
 * for banner and safe area, sizes the info panel, moves cells onto the guide layers and starts the
 * hand. CloseGuide hides the widgets, returns the cells with ResetToSource and stops the hand.
 * CloseHandAnimation clears the tween, coroutine and particle fields before each new hand
 * animation starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using BrivaRix.UIFramework;

// 模块用户界面控制器
public class GuideUIController : UIWindowBase
{
    //主画布
    public Canvas SelfCanvas;
    //信息画布
    public Canvas InfoCanvas;
    //指示画布
    public Canvas HandCanvas;
    //背景光罩
    public GameObject HideBg;
    //全面屏光罩
    public GameObject HideButton;
    //确认按钮
    public GameObject SureButton;
    //关闭按钮文本
    public UnityEngine.UI.Text CloseButtonLabel;
    //信息遮罩
    public RectTransform InfoPanel;
    //引导信息文本
    public UnityEngine.UI.Text TalkInfoLabel;
    //点击继续文本
    public UnityEngine.UI.Text TapToContinueLabel;
    //信息背景
    public RectTransform InfoPanelBackground;
    //不被触摸区域
    public RectTransform ShowNotTouchLayer;
    //不被触摸等待
    public GameObject ShowNotTouchWaitObj;
    //游戏层级
    public RectTransform GameLayer;
    //指示层级
    public RectTransform HandLayer;
    //跳过按钮
    public GameObject WaitButton;
    //指示
    public Image Hand;
    //指示文字引导图
    public Image HandImage;
    //拖拽曲线
    public AnimationCurve dragCurve;

    //引导信息
    private GameGuideInfo guideInfo;
    //移动的层级表
    List<GuideCellController> moveLayerItem;
    //指示动画
    Tween handTwen = null;
    //指示动画
    Coroutine handIEnumerator = null;
    //指示特效
    GameObject handEffect;
    //游戏层级缩放比例
    private float gameScale = 1f;
    //屏幕适配比例
    private float screenAdaptValue = (float)1334 / Screen.height;
    //广告是否显示
    public BannerAdPosType BannerType;
    //广告条高度
    public int bannerHeight;

    // 开始
    private void Start()
    {
        // Hides every guide widget, so the window stays invisible until ShowGuide.
        ResetUI();
        // Registers only after the reset, so the controller gets a window whose widgets are
        // already hidden.
        Singleton<GuideController>.Instance.RegisterGuideUIController(this);
    }

    // 更新
    private void Update()
    {

    }

    // 初始化
    public override void UIInit(IUIData data)
    {
    }

    // 刷新
    public override void UIDataChanged(IUIData data)
    {

    }

    /// <summary>
    /// 设置游戏层级缩放比例
    /// </summary>
    public void SetScale(float tempScale)
    {
        // Only stored here: ScaleLayer applies it to Card guides in the next ShowUI, so changing
        // it while a guide is shown does nothing until ShowGuide runs again.
        gameScale = tempScale;
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    /// <param name="tempGuideInfo">引导表</param>
    /// <param name="tempMoveLayerItem">移动到引导层的东西列表</param>
    public void ShowGuide(GameGuideInfo tempGuideInfo, List<GuideCellController> tempMoveLayerItem, BannerAdPosType tempBannerType, int tempBannerHeight)
    {
        // SetLayoutForAd reads these during ShowUI, so they must be set before it runs.
        BannerType = tempBannerType;
        bannerHeight = tempBannerHeight;

        // WaitButton starts hidden; ShowUI turns it back on only for CloseButton guides.
        HideBg.SetAct(true);
        ShowNotTouchWaitObj.SetAct(true);
        WaitButton.SetAct(false);
        // ShowUI, ShowMoveLayer, ShowHand, GetHandTarget and Clean all read these fields. The list
        // is held by reference, so changes the caller makes to it show up here.
        guideInfo = tempGuideInfo;
        moveLayerItem = tempMoveLayerItem;

        // Example: if the highest other canvas is at 40, SelfCanvas gets 50, InfoCanvas 55 and
        // HandCanvas 60, so the hand draws above the panel, which draws above the guide base. With
        // no CanvasScaler parent the base is 1000, giving 1010, 1015 and 1020.
        SelfCanvas.sortingOrder =  GetNowMaxCanvas() + 10;
        HandCanvas.sortingOrder = SelfCanvas.sortingOrder + 10;
        InfoCanvas.sortingOrder = SelfCanvas.sortingOrder + 5;

        // Must run after the sortingOrder assignments, because ShowMoveLayer passes
        // SelfCanvas.sortingOrder to each moved cell.
        ShowUI();
    }

    /// <summary>
    /// 关闭引导
    /// </summary>
    public void CloseGuide()
    {

        // Widgets are hidden first, then the cells are restored and the hand is stopped. guideInfo
        // and moveLayerItem keep their values.
        ResetUI();
        CleanMoveLayer();
    }

    /// <summary>
    /// 关闭移动的层级
    /// </summary>
    public void CleanMoveLayer()
    {
        Clean();
    }

    /// <summary>
    /// 关闭引导
    /// </summary>
    public void OnClickCloseButton()
    {
        // Only the click sound and the step-finish request happen here. The window does not close
        // itself.
        Singleton<PlayViewAudioController>.Instance.PlayClickAudio();
        Singleton<GuideController>.Instance.FinishStepGuide();
    }

    /// <summary>
    /// 获取画布的层级
    /// </summary>
    /// <returns></returns>
    public int GetCanvasLayer() {
        // Returns the order set by the last ShowGuide, or the canvas's own value before the first
        // guide.
        return SelfCanvas.sortingOrder;
    }

    /// <summary>
    /// 获取当前最高层级
    /// </summary>
    /// <returns></returns>
    int GetNowMaxCanvas()
    {
        // 1000 is returned only when no CanvasScaler exists on this object or its parents.
        int result = 1000;

        CanvasScaler parentCanvas = transform.GetComponentInParent<CanvasScaler>();
        if (parentCanvas != null)
        {
            // With a CanvasScaler present, the search restarts from 0, so the result is the
            // highest sortingOrder of the other canvases, not this window's own three, or 0 if
            // every one is below 0.
            result = 0;
            // GetComponentsInChildren without includeInactive returns only active canvases. The
            // guide's own three canvases are skipped, so showing the guide again does not raise
            // its order by another 10 each time.
            Canvas[] childCanvasList = parentCanvas.transform.GetComponentsInChildren<Canvas>();
            for (int i = 0, max = childCanvasList.Length; i < max; i++)
            {
                Canvas item = childCanvasList[i];
                if (item != null)
                {
                    if (item.gameObject != null && item != SelfCanvas && item != InfoCanvas && item != HandCanvas)
                    {
                        if (result < item.sortingOrder)
                        {
                            result = item.sortingOrder;
                        }
                    }
                }
            }
        }

        return result;
    }



    /// <summary>
    /// 显示UI
    /// </summary>
    void ShowUI()
    {
        // Label settings come from the text controller first. The text itself is overwritten later
        // by ShowInfoPanel, and for CloseButton guides by CloseButtonInfo.
        Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayGuideUI_InfoText", ref TalkInfoLabel, true, true, true);
        Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayGuideUI_SureButtonText", ref CloseButtonLabel, true, true, true);

        // Card and Play show no dismiss control, CloseButton shows SureButton and WaitButton, and
        // AllHide shows the full-screen HideButton with a tap prompt. Only Card uses gameScale.
        // Any other value leaves the buttons as they were and skips ScaleLayer, so the layers keep
        // their last scale and offset.
        switch (guideInfo.CloseType)
        {
            case GameGuideInfo.GuideCloseType.Card:
                WaitButton.SetAct(false);
                HideButton.SetAct(false);
                SureButton.SetAct(false);
                TapToContinueLabel.text = string.Empty;
                ScaleLayer(gameScale);
                break;
            case GameGuideInfo.GuideCloseType.Play:
                WaitButton.SetAct(false);
                HideButton.SetAct(false);
                SureButton.SetAct(false);
                TapToContinueLabel.text = string.Empty;
                ScaleLayer(1f);
                break;
            case GameGuideInfo.GuideCloseType.CloseButton:
                WaitButton.SetAct(true);
                HideButton.SetAct(false);
                SureButton.SetAct(true);
                CloseButtonLabel.text = guideInfo.CloseButtonInfo;
                TapToContinueLabel.text = string.Empty;
                ScaleLayer(1f);
                break;
            case GameGuideInfo.GuideCloseType.AllHide:
                WaitButton.SetAct(false);
                HideButton.SetAct(true);
                SureButton.SetAct(false);
                Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_TapToContinue", ref TapToContinueLabel, true, true, true);
                // This literal string, assigned after SetLabelInfo, is the text the label finally
                // shows.
                TapToContinueLabel.text = "Tap To Continue";
                ScaleLayer(1f);
                break;
            default:
                break;
        }
        // Order matters: the panel positions SureButton, the cells then move onto the guide
        // layers, and the hand reads the moved cells' positions last.
        ShowInfoPanel();
        ShowMoveLayer();
        ShowHand();
    }

    void ScaleLayer(float tempScale)
    {
        // z stays 1 so that only x and y are scaled. ShowNotTouchLayer is scaled too, so cells
        // moved there match the size of cells on GameLayer.
        Vector3 layerScale = new Vector3(tempScale, tempScale, 1f);
        GameLayer.localScale = layerScale;
        HandLayer.localScale = layerScale;
        ShowNotTouchLayer.localScale = layerScale;

        // The offsets are recomputed after every scale change.
        SetLayoutForAd();
    }

    void SetLayoutForAd()
    {
        // Converts the bottom safe-area inset from pixels to a 1334-high reference. Example: with
        // Screen.height 2668 when the field was initialised, the factor is 0.5, so a yMin of 68
        // becomes 34.
        int tempSafeArea = Mathf.RoundToInt(screenAdaptValue * Screen.safeArea.yMin);
        // cutoutEdge stays 0 here, so it adds nothing to the offsets below.
        int cutoutEdge = 0;

        // Each case shifts both layers by half the combined height. With safe area 34 and
        // bannerHeight 100: None gives -17, Top gives (-100-34)*0.5 = -67, and Bottom gives
        // (100-34)*0.5 = 33. Any other value leaves the positions unchanged.
        switch (BannerType)
        {
            case BannerAdPosType.None:
                GameLayer.anchoredPosition = new Vector2(0f, (-tempSafeArea + cutoutEdge) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0f, (-tempSafeArea + cutoutEdge) * 0.5f);
                break;
            case BannerAdPosType.Top:
                GameLayer.anchoredPosition = new Vector2(0f, (-bannerHeight - tempSafeArea + cutoutEdge) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0f, (-bannerHeight - tempSafeArea + cutoutEdge) * 0.5f);
                break;
            case BannerAdPosType.Bottom:
                GameLayer.anchoredPosition = new Vector2(0f, (bannerHeight - tempSafeArea + cutoutEdge) * 0.5f);
                HandLayer.anchoredPosition = new Vector2(0f, (bannerHeight - tempSafeArea + cutoutEdge) * 0.5f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示信息遮罩板
    /// </summary>
    void ShowInfoPanel()
    {
        // A non-null TalkInfoValue makes TalkInfo a format string. The cast passes the elements as
        // separate format arguments, not as one argument.
        if (guideInfo.TalkInfoValue != null)
        {
            TalkInfoLabel.text = string.Format(guideInfo.TalkInfo, (object[])guideInfo.TalkInfoValue);
        }
        else
        {
            TalkInfoLabel.text = guideInfo.TalkInfo;
        }

        // A blank or whitespace TalkInfo hides the panel and WaitButton, overriding what ShowUI
        // set for CloseButton guides.
        if (!string.IsNullOrWhiteSpace(guideInfo.TalkInfo))
        {
            InfoPanel.anchoredPosition = new Vector2(0, guideInfo.PanelPosY);
            InfoPanel.gameObject.SetAct(true);
            // Setting the height to preferredHeight lets the background below be sized around the
            // wrapped text.
            TalkInfoLabel.rectTransform.sizeDelta = new Vector2(TalkInfoLabel.rectTransform.sizeDelta.x, TalkInfoLabel.preferredHeight);

            RectTransform setRect = SureButton.transform as RectTransform;
            float buttonPosY = 0f;
            if (guideInfo.CloseType == GameGuideInfo.GuideCloseType.CloseButton)
            {
                // Example: a 600x120 label gives a 640x270 background, and with the background at
                // y 0 the button goes to -200. Other close types get a 640x190 background and a
                // button at -244.
                InfoPanelBackground.sizeDelta = TalkInfoLabel.rectTransform.sizeDelta + new Vector2(40, 150);
                buttonPosY = InfoPanelBackground.anchoredPosition.y - InfoPanelBackground.sizeDelta.y + 70;
            }
            else
            {
                InfoPanelBackground.sizeDelta = TalkInfoLabel.rectTransform.sizeDelta + new Vector2(40, 70);
                buttonPosY = InfoPanelBackground.anchoredPosition.y - InfoPanelBackground.sizeDelta.y - 10 - 44;
            }
            // SureButton is positioned even when ShowUI left it hidden.
            setRect.anchoredPosition = new Vector2(0f, buttonPosY);
        }
        else
        {
            InfoPanel.gameObject.SetAct(false);
            WaitButton.SetAct(false);
        }
    }

    /// <summary>
    /// 显示可移动引导界面
    /// </summary>
    void ShowMoveLayer()
    {
        if (moveLayerItem != null)
        {
            for (int i = 0, max = moveLayerItem.Count; i < max; i++)
            {
                GuideCellController item = moveLayerItem[i];
                if (item != null)
                {
                    // Each cell is called before it moves, and Clean later calls ResetToSource on
                    // the same list.
                    item.SetSourceDataBeforeLeave();
                    // Cells listed in MoveLayerShowCellId go to ShowNotTouchLayer and all others
                    // go to GameLayer, both at the guide canvas's order.
                    if (guideInfo.MoveLayerShowCellId.Contains(item.GuideId))
                    {
                        item.MoveLayer(ShowNotTouchLayer, SelfCanvas.sortingOrder);
                    }
                    else
                    {
                        item.MoveLayer(GameLayer, SelfCanvas.sortingOrder);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示指示
    /// </summary>
    public void ShowHand()
    {
        // Nothing changes unless GuideController reports a guide in progress.
        if (Singleton<GuideController>.Instance.NowIsGuiding)
        {
            // Card guides always get the drag hand. Other types need HandTargetCellId other than
            // -1 and a matching moved cell, or the hand is stopped.
            if(guideInfo.CloseType == GameGuideInfo.GuideCloseType.Card)
            {
                // The activeSelf check keeps a visible hand from restarting on repeated calls, so
                // StopHand must run before switching to a different indicator.
                if (!Hand.gameObject.activeSelf)
                {
                    CloseHandAnimation();
                    Hand.gameObject.SetAct(true);
                    ShowDragHand();
                    
                }
            }
            else if (guideInfo.HandTargetCellId != -1 && GetHandTarget() != null)
            {
                if (!Hand.gameObject.activeSelf)
                {
                    CloseHandAnimation();
                    Hand.gameObject.SetAct(true);
                    DirectionHand();
                }
            }
            else
            {
                StopHand();
            }
        }
    }

    /// <summary>
    /// 停止指示
    /// </summary>
    public void StopHand()
    {
        // Stops the hand without touching the cells, unlike Clean.
        CloseHandAnimation();
        Hand.gameObject.SetAct(false);
    }

    /// <summary>
    /// 关闭指示动画
    /// </summary>
    void CloseHandAnimation()
    {
        // Restores the opacity that DirectionHand sets to zero.
        HandImage.color = Color.white;
        // All three handles are cleared, so at most one tween, coroutine and particle tracked here
        // remain after a new indicator starts.
        if (handTwen != null)
        {
            handTwen.Kill();
            handTwen = null;
        }
        if (handIEnumerator != null)
        {
            StopCoroutine(handIEnumerator);
            handIEnumerator = null;
        }
        if (handEffect != null)
        {
            Destroy(handEffect);
            handEffect = null;
        }
    }

    /// <summary>
    /// 显示拖拽指示
    /// </summary>
    void ShowDragHand()
    {
        // A pivot of 0.2,0.8 puts the anchored point near the sprite's upper left.
        Hand.rectTransform.pivot = new Vector2(0.2f, 0.8f);
        Hand.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointDown");
        Hand.SetNativeSize();
        HandImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointDown");
        HandImage.SetNativeSize();
        PlayDragAnimation();
    }

    void PlayDragAnimation()
    {
        // With fewer than two cells nothing moves and the hand stays where it last was.
        if (moveLayerItem != null && moveLayerItem.Count > 1)
        {
            // The drag runs from the first moved item's position to the second's, so it needs
            // both.
            Hand.rectTransform.anchoredPosition = moveLayerItem[0].SelfRectTransform.anchoredPosition;
            // A new particle is added on each pass. handEffect keeps only the latest one, which
            // CloseHandAnimation destroys.
            Transform tempTran = Singleton<PlayViewEffectController>.Instance.AddParticle(Hand.rectTransform, "Guide_Drag_Effect_01");
            if(tempTran != null)
            {
                handEffect = tempTran.gameObject;
            }
            // Runs for 1.3 s eased by dragCurve. OnComplete re-enters this method, which jumps
            // back to the first cell and repeats until the tween is killed. handTwen always holds
            // the current pass.
            handTwen = Hand.rectTransform.DOAnchorPos(moveLayerItem[1].SelfRectTransform.anchoredPosition, 1.3f).SetEase(dragCurve).OnComplete(delegate {
                PlayDragAnimation();
            });
        }
    }

    /// <summary>
    /// 显示点击指示
    /// </summary>
    IEnumerator ShowClickHand()
    {
        // Needs at least one cell in moveLayerItem. The loop alternates 0.2 s pointing up with 0.7
        // s pointing down plus a click particle, forever, until the coroutine is stopped.
        Hand.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        Hand.rectTransform.anchoredPosition = moveLayerItem[0].SelfRectTransform.anchoredPosition;

        while (true)
        {
            Hand.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointUp");
            Hand.SetNativeSize();
            HandImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointUp");
            HandImage.SetNativeSize();
            yield return Yielders.GetWaitForSeconds(0.2f);
            Hand.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointDown");
            Hand.SetNativeSize();
            HandImage.sprite = Singleton<PlayViewImageController>.Instance.GetImage("GuideUI_PointDown");
            HandImage.SetNativeSize();
            Transform tempTran = Singleton<PlayViewEffectController>.Instance.AddParticle(Hand.rectTransform, "Guide_Click_Effect_01", 1f, null);
            if (tempTran != null)
            {
                handEffect = tempTran.gameObject;
            }
            yield return Yielders.GetWaitForSeconds(0.7f);
        }
    }

    /// <summary>
    /// 显示方向指示
    /// </summary>
    void DirectionHand()
    {
        // ShowHand calls this only after checking that a target cell exists.
        Hand.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        // ShowHand calls this only when a moved item's GuideId matches HandTargetCellId.
        RectTransform temp = GetHandTarget().SelfRectTransform;
        Vector3[] v = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so v[1].y is the
        // target's top edge and the hand sits at its horizontal centre on that edge.
        temp.GetWorldCorners(v);
        Hand.transform.position = new Vector3(temp.position.x, v[1].y, temp.position.z);
        // Alpha 0 hides the text guide image, so only the hand and the arrow particle, raised 10
        // units, are seen.
        HandImage.color = new Color(1,1,1,0);
        Transform tempTran = Singleton<PlayViewEffectController>.Instance.AddParticle(Hand.rectTransform, "Guide_Arrow_Effect_01");
        if (tempTran != null)
        {
            RectTransform tempRect = tempTran as RectTransform;
            tempRect.anchoredPosition = new Vector2(0, 10);
            handEffect = tempTran.gameObject;
        }
    }

    /// <summary>
    /// 获取指示对象
    /// </summary>
    /// <returns></returns>
    GuideCellController GetHandTarget()
    {
        GuideCellController result = null;
        // Returns the first cell whose GuideId matches, or null. A null list gives zero passes.
        // Entries are not null-checked here, unlike in Clean.
        for (int i = 0, max = moveLayerItem != null ? moveLayerItem.Count : 0; i < max; i++)
        {
            if (moveLayerItem[i].GuideId == guideInfo.HandTargetCellId)
            {
                result = moveLayerItem[i];
                break;
            }
        }
        return result;
    }

    // 清除
    void Clean()
    {
        // Every non-null cell is returned to its source before the hand stops.
        if (moveLayerItem != null)
        {
            for (int i = 0, max = moveLayerItem.Count; i < max; i++)
            {
                GuideCellController item = moveLayerItem[i];
                if (item != null)
                {
                    item.ResetToSource();
                }
            }
        }
        StopHand();
    }

    // 重置界面
    void ResetUI()
    {
        // Hides the overlay widgets only. The hand is left as it is, so CloseGuide relies on Clean
        // to stop it.
        ShowNotTouchWaitObj.SetAct(false);
        HideBg.SetAct(false);
        HideButton.SetAct(false);
        SureButton.SetAct(false);
        InfoPanel.gameObject.SetAct(false);
        WaitButton.SetAct(false);
    }
}
