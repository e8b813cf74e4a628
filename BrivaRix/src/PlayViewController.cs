/*
 * Sits between the play-screen UI and PlayController. Init(PlayController) must run first.
 * ShowPlayWindow then opens the window, and the window calls RegistPlayUI, which stores the map
 * and keyboard controllers and starts the level through PlayNext and Init. Each button handler
 * sets the shared nowLockState lock and asks PlayController to act. PlayController answers through
 * a callback that lands in one of the RefreshUI overloads; that overload redraws the map and
 * keyboard and unlocks input. While the lock is set, the click handlers and GoHome do nothing.
 * Completing a level runs the map's finish animation and then PlayController.ShowLevelComplate.
 */
using UnityEngine;
using BrivaRix.GameCore;
using BrivaRix.UIFramework;
using BrivaRix.CallaVikView;
using BrivaRix.CallaVik.Controller;
using BrivaRix.NorteFen.View.Data;
using System;
using CallaVik.Data;
using System.Collections.Generic;
using SelbeRix.Ads.CP;

/// <summary>
/// 游戏界面控制器
/// </summary>
public class PlayViewController : MonoSingleton<PlayViewController>, IPlayViewController
{
    /// <summary>
    /// 当前锁定状态(锁定期间玩家不能操作)
    /// </summary>
    private bool nowLockState;
    /// <summary>
    /// Set by Init(PlayController). Nearly every method uses it without a null check, so that call
    /// must come before any other.
    /// </summary>
    private PlayController tempGamePlayController;

    /// <summary>
    /// Null until RegistPlayUI runs; most calls made before the play UI registers check it before
    /// use (RefreshUI() does not).
    /// </summary>
    private GameUI windowCtrl;

    /// <summary>
    /// Set by RegistPlayUI. InitUI and the RefreshUI overloads call it without a null check.
    /// </summary>
    private PlayKeyboardController keyboardCtrl;

    /// <summary>
    /// Set by RegistPlayUI. It is null-checked only in the animation helpers; InitUI and the
    /// RefreshUI overloads use it directly.
    /// </summary>
    private PlayMapController mapCtrl;

    void Start()
    {
    }
    void Update()
    {

    }
    public void Init(PlayController gamePlayCtrl)
    {
        RectTransform tempRect = this.transform as RectTransform;
        tempGamePlayController = gamePlayCtrl;
    }
    /// <summary>
    /// 显示游戏界面
    /// </summary>
    public void ShowPlayWindow()
    {
        // Each call builds new window data from the current GetUIData snapshot.
        WindowData tempWindowData = PlayViewManager.GetGameUIWindowData(GetUIData());
        HiUIManager.Instance.Show(tempWindowData);
    }

    /// <summary>
    /// 关闭游戏界面
    /// </summary>
    public void Close()
    {
        DestoryAll();
        HiUIManager.Instance.Close();
    }
    /// <summary>
    /// 锁定触屏
    /// </summary>
    /// <param name="isLock"></param>
    public void LockTouce(bool isLock)
    {
        // The flag is recorded even before a window exists. The mini turntable's touch state is
        // set to the opposite of the lock.
        nowLockState = isLock;
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(isLock);
        }
        SetTurntableTouchState(!isLock);
    }
    public bool GetLockState()
    {
        return nowLockState;
    }
    public void Pause()
    {
    }
    public void RefreshUI()
    {
        windowCtrl.UIDataChanged(GetUIData());
    }
    public void Refresh()
    {
        // PlayController calls back into the RefreshUI overload whose parameter matches the
        // callback type. That overload unlocks input and redraws the map and keyboard.
        tempGamePlayController.GetGameLayoutRefreshData(RefreshUI);
    }
    public bool CanShowFreeCoin()
    {
        return tempGamePlayController.GetRVState();
    }
    public void CloseFreeCoin()
    {
        if (windowCtrl != null)
        {
            windowCtrl.CloseFreeCoin();
        }
    }
    internal void PlayNext()
    {
        // Closes the top window through HiUIManager before the level is loaded again.
        HiUIManager.Instance.Close();
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Input is locked while the level loads, and InitUI unlocks it at the end. LoadLevel comes
        // before GetGameLayoutData so the layout describes the new level.
        LockTouce(true);
        DestoryAll();
        tempGamePlayController.LoadLevel();
        tempGamePlayController.GetGameLayoutData(InitUI);
        tempGamePlayController.CheckGuide();
    }
    public void RegistPlayUI(GameUI playUI, PlayMapController tempMapCtrl, PlayKeyboardController tempKeyboardCtrl)
    {
        windowCtrl = playUI;
        mapCtrl = tempMapCtrl;
        keyboardCtrl = tempKeyboardCtrl;
        // Needs tempGamePlayController, so Init(PlayController) must already have run.
        mapCtrl.SetBeginPos(tempGamePlayController.GetMapBeginPos());

        // The effect base layer is copied from the window before the level starts, so particles
        // spawned during play sort against it.
        SetBaseLayer();
        PlayNext();
    }
    public GameMainUIData GetUIData()
    {
        // HintShow and DiscardShow are true only once maxLevelId reaches the opening level: with
        // OpenHintLevel 5, a maxLevelId of 4 hides the hint and 5 shows it. TopSafeArea truncates
        // the safe area's yMin to an int.
        return new GameMainUIData()
        {
            //关卡数量
            LevelId = tempGamePlayController.CurrentLevelId,
            //金币数量
            Gold = tempGamePlayController.Coin,
            //主题
            ThemeOpen = true,
            ThemeInfo = tempGamePlayController.CurrentTheme,
            //清空（当前已选字母）按钮
            CleanInputShow = true,
            //提示
            HintCost = tempGamePlayController.HintCost,
            OwnHintNum = tempGamePlayController.HintCount,
            HintShow = tempGamePlayController.maxLevelId >= Singleton<InitDataController>.Instance.OpenHintLevel,
            //洗牌
            DiscardCost = tempGamePlayController.DiscardCost,
            OwnDiscardNum = tempGamePlayController.DiscardCount,
            DiscardShow = tempGamePlayController.maxLevelId >= Singleton<InitDataController>.Instance.OpenDiscardLevel,
            BannerAdPosType = tempGamePlayController.BannerType,
            BannerHeight = tempGamePlayController.bannerHeight,
            TopSafeArea = (int)Screen.safeArea.yMin,
            BgResourcesId = tempGamePlayController.GetBgResourcesId()
        };
    }
    internal void RequestSystemTip(string targetName)
    {
        tempGamePlayController.RequestSystemTip(targetName);
    }

    public void PlayCompleted(int comboNumber)
    {
        // Input stays locked from here through the completion flow; none of the steps in this
        // class unlocks it.
        LockTouce(true);
        HideTurnTable();
        // ShowFinishWordAnim runs the level-complete step after the map animation, or at once when
        // no map is registered.
        ShowFinishWordAnim(() =>
        {
            tempGamePlayController.ShowLevelComplate();
        });
    }

    public void GoHome()
    {
        // Leaving is refused while input is locked, for example during an animation or a pending
        // request.
        if (!nowLockState)
        {
            tempGamePlayController.EndGame();
        }
    }
    private void ShowFinishWordAnim(Action finishAction)
    {
        if (mapCtrl != null)
        {
            mapCtrl.ShowFinishWordAnim(finishAction);
        }
        else
        {
            if (finishAction != null)
            {
                finishAction();
            }
        }
    }
    public TopTipsUI GetTopTipsUI()
    {
        if (windowCtrl != null)
        {
            return windowCtrl.GetTopTipsUI();
        }
        else
        {
            // With no registered window, the tips UI falls back to the TopTipsUI singleton.
            return TopTipsUI.Instance;
        }
    }
    /// <summary>
    /// 收集关卡结算界面奖励
    /// </summary>
    public void CollectLevelReward()
    {
        // The half-reward sound plays before the reward is moved into the wallet.
        Singleton<PlayViewAudioController>.Instance.PlayLevelRewardCollectHalfAudio();
        //关卡奖励进钱包
        tempGamePlayController.CollectLevelReward();
    }

    public bool IsChapterLastLevel()
    {
        return tempGamePlayController.IsChapterLastLevel();
    }

    private void ShowErrorWordAnim()
    {
        if (mapCtrl != null)
        {
            // Both the sound and the animation are skipped when no map is registered.
            Singleton<PlayViewAudioController>.Instance.PlayErrorWordAudio();
            mapCtrl.ShowErrorWordAnim();
        }
    }
    private void CloseErrorWordAnim()
    {
        if (mapCtrl != null)
        {
            mapCtrl.CloseErrorWordAnim();
        }
    }
    public bool OwnAD()
    {
        return tempGamePlayController.OwnAD();
    }
    public LevelData GetMapConfigNowLevelData()
    {
        return tempGamePlayController.GetMapConfigNowLevelData();
    }
    public Chapter GetMapConfigNowChapterData()
    {
        return tempGamePlayController.GetMapConfigNowChapterData();
    }
    public LevelData GetMapConfigNowLevelData(int targetLevel)
    {
        return tempGamePlayController.GetMapConfigNowLevelData(targetLevel);
    }
    public Chapter GetMapConfigNowChapterData(int targetLevel)
    {
        return tempGamePlayController.GetMapConfigNowChapterData(targetLevel);
    }
    public Chapter GetMapConfigNowChapterData(LevelData targetLevelConfig)
    {
        return tempGamePlayController.GetMapConfigNowChapterData(targetLevelConfig);
    }

    public void ShowTurnTable()
    {
        if (windowCtrl != null)
        {
            TurntableMiniUI miniTurntableCtrl = windowCtrl.GetMiniTurntableCtrl();
            if (miniTurntableCtrl != null)
            {
                miniTurntableCtrl.ReActivation();
            }
        }
    }

    public void HideTurnTable()
    {
        if (windowCtrl != null)
        {
            TurntableMiniUI miniTurntableCtrl = windowCtrl.GetMiniTurntableCtrl();
            // Also checks the turntable's gameObject before calling Hide.
            if (miniTurntableCtrl != null && miniTurntableCtrl.gameObject != null)
            {
                miniTurntableCtrl.Hide();
            }
        }
    }
    private void SetTurntableTouchState(bool state)
    {
        if (windowCtrl != null)
        {
            TurntableMiniUI miniTurntableCtrl = windowCtrl.GetMiniTurntableCtrl();
            if (miniTurntableCtrl != null)
            {
                miniTurntableCtrl.SetCanTouchState(state);
            }
        }
    }

    #region 按钮事件
    public void OnClickHint()
    {
        // Handlers lock input first; the matching RefreshUI callback releases it when
        // PlayController answers.
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.Hint(RefreshUI);
        }
    }
    public void OnClickHint(Action<bool> UseState)
    {
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.Hint(RefreshUI, UseState);
        }
        else
        {
            // When input is locked, UseState(false) is reported right away, so callers hear that
            // nothing was used.
            if (UseState != null)
            {
                UseState(false);
            }
        }
    }
    public void OnClickDiscard()
    {
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.Discard(RefreshUI);
            // The discard sound plays as soon as the request is sent, whatever its result.
            Singleton<PlayViewAudioController>.Instance.PlayDiscardAudio();
        }
    }
    public void OnClickDiscard(Action<bool> UseState)
    {
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.Discard(RefreshUI, UseState);
            Singleton<PlayViewAudioController>.Instance.PlayDiscardAudio();
        }
        else
        {
            if (UseState != null)
            {
                UseState(false);
            }
        }
    }
    public void OnClickCleanInput()
    {
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.CleanInput(RefreshUI);
            Singleton<PlayViewAudioController>.Instance.PlayCleanInputAudio();
        }
    }
    public void OnClickShuffleKeyboard()
    {
        if (!nowLockState)
        {
            LockTouce(true);
            tempGamePlayController.ShuffleKeyboard(RefreshUI);
        }
    }
    public void OnClickKeyboard(int id)
    {
        if (!nowLockState)
        {
            LockTouce(true);
            Singleton<PlayViewAudioController>.Instance.PlayClickKeyboardAudio();
            tempGamePlayController.UseKey(id, RefreshUI);
        }
    }
    public void OnClickCard(int id)
    {
        if (!nowLockState)
        {
            LockTouce(true);
            Singleton<PlayViewAudioController>.Instance.PlayClickCardAudio();
            tempGamePlayController.CancelUseCell(id, RefreshUI);
        }
    }
    public void OnClickFreeCoin()
    {
        if (!nowLockState)
        {
            LockTouce(true);
            // This request has no result callback, so a 2-second timer releases the lock.
            TimeUpdateMgr.Instance.AddWaitSecondToPlay(2f, () =>
            {
                LockTouce(false);
            });
            tempGamePlayController.RequestSystemTip("RVTipUI");
        }
    }
    #endregion

    #region 界面数据刷新

    //使用HiPlay底层提供的表结构数据改变UI
    private void InitUI(PlayInitResultData tempLayoutUEData)
    {
        //UI
        RefreshUI();
        // A finished level takes priority over a full, wrong answer. The last argument is what the
        // map runs once it is built: completion, the error animation, or nothing.
        if (tempLayoutUEData.MakeFinishAnim)
        {
            // Map cells report taps through OnClickCard, which cancels the tapped card.
            mapCtrl.Init(tempLayoutUEData, OnClickCard, () => { PlayCompleted(0); });
        }
        else if (tempLayoutUEData.AllCellFull)
        {
            mapCtrl.Init(tempLayoutUEData, OnClickCard, () => { ShowErrorWordAnim(); });
        }
        else
        {
            mapCtrl.Init(tempLayoutUEData, OnClickCard, null);
        }
        keyboardCtrl.Init(tempLayoutUEData.KeyboardMap, OnClickKeyboard);

        // Input is unlocked only after both the map and the keyboard are built.
        LockTouce(false);
    }
    private void AutoHint()
    {
        OnClickHint();
    }

    private void RefreshUI(PlayRefreshResultData tempData)
    {
        //刷无动画！！

        LockTouce(false);
        mapCtrl.RefreshNowUI(tempData.NowLevelMap);
        keyboardCtrl.RefreshUI(tempData.KeyboardMap);
    }

    private void RefreshUI(UseKeyResultData tempData)
    {
        LockTouce(false);
        // When State is false, input is only unlocked; nothing is redrawn.
        if (tempData.State)
        {
            //更新游戏界面图片
            mapCtrl.RefreshNowUI(tempData.NowLevelMap);
            //更换键盘上对应图片
            keyboardCtrl.RefreshUI(tempData.KeyboardMap);
            // Completion is checked before the all-cells-full case, so a finished level never
            // shows the error animation.
            if (tempData.MakeFinishAnim)
            {
                PlayCompleted(tempData.Combo);
            }
            else if (tempData.AllCellFull)
            {
                ShowErrorWordAnim();
            }
        }
    }

    private void RefreshUI(CancelCardResultData tempData)
    {
        //刷无动画！！
        LockTouce(false);
        if (tempData.State)
        {
            mapCtrl.RefreshNowUI(tempData.NowLevelMap);
            keyboardCtrl.RefreshUI(tempData.KeyboardMap);
            // Removing a card from a full, wrong answer closes the error animation that was shown
            // for it.
            if (tempData.MakeCloseFullAnim)
            {
                CloseErrorWordAnim();
            }
        }
    }

    private void RefreshUI(HintResultData tempData)
    {
        // When State is false nothing changes and input is unlocked at once.
        if (tempData.State)
        {
            // The parameterless RefreshUI updates the top bar, such as gold and hint count, before
            // the map and keyboard are redrawn.
            RefreshUI();
            mapCtrl.RefreshNowUI(tempData.NowLevelMap);
            keyboardCtrl.RefreshUI(tempData.KeyboardMap);
            //提示动画结束后解锁
            //提示动画
            mapCtrl.ShowHintChooseAnim(tempData.chooseCard, () =>
            {
                // Unlocks before PlayCompleted, so on a completed level its lock stays on.
                LockTouce(false);
                if (tempData.MakeFinishAnim)
                {
                    PlayCompleted(tempData.Combo);
                }
                else if (tempData.AllCellFull)
                {
                    ShowErrorWordAnim();
                }
            });
        }
        else
        {
            LockTouce(false);
        }
    }

    private void RefreshUI(DiscardResultData tempData)
    {
        LockTouce(false);
        if (tempData.State)
        {
            // The top bar is refreshed so the discard count and gold shown match after the
            // discard.
            RefreshUI();
            mapCtrl.RefreshNowUI(tempData.NowLevelMap);
            keyboardCtrl.RefreshUI(tempData.KeyboardMap);
        }
    }

    private void RefreshUI(CleanInputResultData tempData)
    {
        //刷无动画！！
        LockTouce(false);
        // Unlike the other results, this one is redrawn with no State check.
        RefreshUI();
        mapCtrl.RefreshNowUI(tempData.NowLevelMap);
        keyboardCtrl.RefreshUI(tempData.KeyboardMap);
    }

    private void RefreshUI(ShuffleKeyboardResultData tempData)
    {
        LockTouce(false);
        // Shuffling changes only the keyboard, so the map is not redrawn.
        keyboardCtrl.RefreshUI(tempData.KeyboardMap);
    }
    #endregion

    private void SetBaseLayer()
    {
        if (windowCtrl != null)
        {
            // PlayViewEffectController adds offsets to this value when it sets particle sorting
            // layers.
            Singleton<PlayViewEffectController>.Instance.BaseLayer = windowCtrl.GetBaseLayer();
        }
    }
    #region 引导所需代码
    public List<GuideCellController> GetMoveLayerCard()
    {
        // Returns a new empty list each call.
        return new List<GuideCellController>();
    }
    public List<GuideCellController> GetMoveLayerCard(List<int> idList)
    {
        // Returns a new empty list each call; idList is not read.
        return new List<GuideCellController>();
    }
    #endregion

    public void ShowHandAnimation()
    {
        tempGamePlayController.ShowHandAnimation();
    }
    public void HideHandAnimation()
    {
        tempGamePlayController.HideHandAnimation();
    }
    #region 销毁管理
    //界面销毁
    private void DestoryAll()
    {
    }
    #endregion
}
