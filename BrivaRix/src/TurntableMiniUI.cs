/*
 * Runs a small wheel widget as a state machine: ChoseState stores the state and points
 * curAnimation at that state's Init method, which runs at once, loads timers from
 * TurntableMiniUIData (or the serialized defaults) and then swaps curAnimation to a per-frame
 * Update method that Update calls. The normal cycle is Unactive, then ReActivation starts
 * ShowAnimation (slide from StartPoint to EndPoint while spinning), then TurnAnimation (full
 * speed, then slowing to zero), then WaitHideAnimation, then HideAnimation (slide back to
 * StartPoint) and Unactive again. Every change goes through ChoseState, which forces Unactive
 * whenever GameViewController says the wheel can't be shown, the level is complete, or no data is
 * set. Tapping during show, turn or wait opens the full TurntableUI window and slides this one
 * out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using UnityEngine.Events;
using SelbeRix.Ads;

public class TurntableMiniUI : MonoBehaviour
{
    [SerializeField]
    private Transform animationPoint;                                                    //运动Transform（整体）
    [SerializeField]
    private Transform turntableBG;                                                       //转盘背景
    [SerializeField]
    private Button ShowTurntableBtn;                                                     //点击按钮

    /// <summary>
    /// Null until UIInit receives data and again after ImmediatelyDestory; while it is null every
    /// ChoseState call ends in Unactive.
    /// </summary>
    private TurntableMiniUIData turntableMiniUIData;                                    //转盘UI数据
    private Action curAnimation;                                                        //当前动画Action
    private TurntableState curTurntableState;                                           //当前转盘状态
    /// <summary>
    /// Set by callers through SetCanTouchState and cleared by CleanAllTimer, so it is false after
    /// any reset until a caller enables it again.
    /// </summary>
    private bool isCanTouch;                                                            //是否可以点击
    /// <summary>
    /// True from the start of the show animation until a hide begins; IsCantouch needs both flags.
    /// </summary>
    private bool isAnimationCanTouch;

    //显示属性
    [SerializeField]
    private float defaultShowAnimationTime;                                             //默认显示时间
    [SerializeField]
    private AnimationCurve defaultShowAnimationCurve;                                   //默认显示曲线
    private float showAnimationTimer;                                                   //显示动画计时器
    private float showAnimationTime;                                                    //显示动画时间
    private AnimationCurve showAnimationCurve;                                          //显示动画曲线
    private float showTurnSpeed;                                                        //显示转动速度

    //隐藏属性
    [SerializeField]
    private float defaultHideAnimationTime;                                             //默认隐藏时间
    [SerializeField]
    private AnimationCurve defaultHideAnimationCurve;                                   //默认隐藏曲线
    /// <summary>
    /// Serialized, yet InitHideAnimation overwrites it each time from the data or
    /// defaultHideAnimationTime.
    /// </summary>
    [SerializeField]
    private float hideAnimationTime;                                                    //隐藏动画时间
    private AnimationCurve hideAnimationCurve;                                          //隐藏动画曲线
    private float hideAnimationTimer;                                                   //隐藏动画计时器
    private Vector3 hideStartPosition;                                                  //起始点坐标

    //转盘转速度变化属性
    [SerializeField]
    private float defaultTurnAnimationTime;                                             //默认转动时间
    [SerializeField]
    private float defaultTurnSpeedCutAnimationTime;                                     //默认转速剪切时间
    [SerializeField]
    private AnimationCurve defaultTurnAnimationCurve;                                   //默认转速动画曲线
    [SerializeField]
    private float defaultTurnSpeed;                                                     //默认转速
    private float turnSpeed;                                                            //转速
    private AnimationCurve turnAnimationCurve;                                          //转速改变动画曲线
    private float turnAnimationTimer;                                                   //转速计时器
    private float turnAnimationTime;                                                    //转速改变动画时间
    private float turnAnimationSpeedCutTimer;                                           //转速改变计时器
    private float turnAnimationSpeedCutTime;                                            //转速改变动画剪切时间(转速变为0)

    //等待待机状态
    [SerializeField]
    private float defaultWaitHideAnimationTime;                                         //默认待机时间
    private float waitHideAnimationTimer;                                               //待机计时器
    private float waitHideAnimationTime;                                                //待机时间

    public enum TurntableState                                                          //转盘状态
    {
        Unactive,                                                                       //未激活                                                    
        ShowAnimation,                                                                  //显示动画
        HideAnimation,                                                                  //隐藏动画
        TurnAnimation,                                                                  //转动动画
        WaitHideAnimation,                                                              //等待退出
    }

    #region 公共方法
    /// <summary>
    /// A tap only counts when the caller allows touch and the show animation has started. Either
    /// flag being false blocks the tap: CleanAllTimer clears isCanTouch, a hide clears
    /// isAnimationCanTouch.
    /// </summary>
    public bool IsCantouch()                                                            //是否可以点击
    {
        return isCanTouch && isAnimationCanTouch;
    }

    public void UIInit(IUIData data)                                                    //UI初始化
    {
        // Both branches of ChoseState end in InitUnactive here, so the widget is hidden and its
        // timers reset before any new data is stored.
        ChoseState(TurntableState.Unactive);
        // A null argument keeps the previously stored data.
        if (data != null)
        {
            turntableMiniUIData = (TurntableMiniUIData)data;
        }
        // Stays registered until Close, so losing the reward video hides the widget meanwhile.
        GameViewController.Instance.RegisterRV(RVCallBack);
    }

    public void ReActivation()                                                          //重新激活
    {
        // Only restarts from Unactive or mid-hide; a call while showing, turning or waiting is
        // ignored, so a running spin is never restarted.
        if (curTurntableState == TurntableState.Unactive || curTurntableState == TurntableState.HideAnimation)
        {
            // CleanAllTimer clears isCanTouch, so SetCanTouchState(true) has to come after it;
            // isAnimationCanTouch stays false unless InitShowAnimation actually runs.
            CleanAllTimer();
            isAnimationCanTouch = false;
            animationPoint.gameObject.SetActive(true);
            // Reads turntableMiniUIData before ChoseState checks it, so UIInit must have supplied
            // data first.
            animationPoint.position = turntableMiniUIData.StartPoint.position;
            SetCanTouchState(true);
            ChoseState(TurntableState.ShowAnimation);
        }
    }

    public void SetCanTouchState(bool canTouch)                                         //是否可以点击状态
    {
        this.isCanTouch = canTouch;
    }

    public void SetParent(Transform parent)                                             //设置父物体
    {
        // Resets the local transform so the widget sits on the parent's origin at the parent's
        // scale and rotation.
        this.transform.SetParent(parent);
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.identity;
        this.transform.localScale = Vector3.one;
    }

    public void Close()                                                                 //关闭UI
    {
        // Only animates out when visible; the RV callback is removed either way, so later video
        // availability no longer affects the widget.
        if (curTurntableState != TurntableState.Unactive)
        {
            ChoseState(TurntableState.HideAnimation);
        }
        GameViewController.Instance.UnregisterRV(RVCallBack);
    }

    public void Hide()                                                                  //隐藏UI
    {
        // Jumps straight to Unactive with no slide-out, then closes the three related windows by
        // name.
        ChoseState(TurntableState.Unactive);
        GameViewController.Instance.Close("TurntableUI");
        GameViewController.Instance.Close("FreeCoinsFromShopUI");
        GameViewController.Instance.Close("FreeCoinsFromTurntableUI");
    }

    public void ImmediatelyDestory()                                                    //对象池销毁
    {
        animationPoint.gameObject.SetAct(false);
        // With data cleared, any later ChoseState on this pooled object falls to Unactive until
        // UIInit gives new data.
        turntableMiniUIData = null;
        GameObjectPoolManager.Recycle(gameObject);
    }
    #endregion

    #region 私有方法
    private void Start()
    {
        ShowTurntableBtn.onClick.AddListener(() =>
        {
            // The same three checks ChoseState uses plus the tap flags; a tap that fails them does
            // nothing.
            if(GameViewController.Instance.IsCanShowTurntable() && IsCantouch() && !GameViewController.Instance.IsHasComlete())
            {
                // Taps during HideAnimation or Unactive are ignored.
                if (curTurntableState == TurntableState.TurnAnimation || curTurntableState == TurntableState.ShowAnimation || curTurntableState == TurntableState.WaitHideAnimation)
                {
                    // The full wheel opens first, then this widget slides out.
                    GameViewController.Instance.Show("TurntableUI");
                    ChoseState(TurntableState.HideAnimation);
                }
            }
        });
    }

    private void Update()
    {
        // Null in Unactive, so nothing runs per frame while hidden.
        if(curAnimation != null)
        {
            curAnimation();
        }
    }

    private void RVCallBack(RewardVideoStatus rewardVideoStatus, bool isHaveRV)
    {
        // Only the no-video case matters; a video becoming available does not reactivate the
        // widget, and the status is not read.
        if (!isHaveRV)
        {
            ChoseState(TurntableState.HideAnimation);
        }
    }

    private void CleanAllTimer()                                                                        //清除所有计时器
    {
        // -1 marks a timer as not running: the update methods test for values at or above zero, so
        // a reset stops UpdateHideAnimation from spinning the background.
        hideAnimationTimer = -1f;                                                                       //初始化
        showAnimationTimer = -1f;                                                                       //初始化
        turnAnimationSpeedCutTimer = -1f;                                                               //初始化
        turnAnimationTimer = -1f;
        waitHideAnimationTimer = -1f;                                                                   //初始化
        SetCanTouchState(false);
    }

    private void ChoseState(TurntableState turntableState)                                             //选择状态
    {
        if (GameViewController.Instance.IsCanShowTurntable() && turntableMiniUIData != null && !GameViewController.Instance.IsHasComlete())   //如果当前可以显示
        {
            // Each Init method below runs in this same call; its Update method takes over from the
            // next frame.
            curTurntableState = turntableState;
            switch (turntableState)
            {
                case TurntableState.Unactive:
                    curAnimation = InitUnactive;
                    curAnimation();
                    break;
                case TurntableState.ShowAnimation:
                    curAnimation = InitShowAnimation;
                    curAnimation();
                    break;
                case TurntableState.HideAnimation:
                    curAnimation = InitHideAnimation;
                    curAnimation();
                    break;
                case TurntableState.TurnAnimation:
                    curAnimation = InitTurnAnimation;
                    curAnimation();
                    break;
                case TurntableState.WaitHideAnimation:
                    curAnimation = InitWaitHideAnimation;
                    curAnimation();
                    break;
            }
        }
        else                                                                                            //如果当前不可以显示
        {
            // Whatever state was requested, the widget is hidden and reset here.
            curTurntableState = TurntableState.Unactive;
            curAnimation = InitUnactive;
            curAnimation();
        }
    }

    #region 不激活状态
    private void InitUnactive()
    {
        if(animationPoint != null)
        {
            animationPoint.gameObject.SetActive(false);
        }
        // Stops per-frame work; CleanAllTimer then also blocks taps.
        curAnimation = null;
        CleanAllTimer();
    }
    #endregion

    #region 显示动画状态
    private void InitShowAnimation()                                       //初始化显示动画
    {
        // Taps count from the first frame of the show.
        isAnimationCanTouch = true;
        // Loads the turn timers already here so a hide started during the show sees
        // turnAnimationTimer at or above zero and keeps the wheel spinning as it slides away.
        InitTurnData();                                                     //初始化转动数据
        //动画数据初始化------------------
        showAnimationTime = turntableMiniUIData.ShowAnimationTime >= 0 ? turntableMiniUIData.ShowAnimationTime : defaultShowAnimationTime;                      //显示动画时间
        showAnimationTimer = showAnimationTime;                                                                                                                 //显示动画计时器
        showAnimationCurve = turntableMiniUIData.ShowAnimationCurve != null ? turntableMiniUIData.ShowAnimationCurve : defaultShowAnimationCurve;              //显示动画曲线
        // The data speed is used only while its magnitude stays below InvalidTurnSpeed; otherwise
        // defaultTurnSpeed applies.
        showTurnSpeed = Mathf.Abs(turntableMiniUIData.TurnSpeed) < TurntableMiniUIData.InvalidTurnSpeed ? turntableMiniUIData.TurnSpeed : defaultTurnSpeed;  //显示转动速度
        //初始化动画参数-------------------
        turntableBG.rotation = Quaternion.identity;//初始化角度
        curAnimation = UpdateShowAnimation;
    }

    private void UpdateShowAnimation()                                       //更新显示动画
    {
        showAnimationTimer -= Time.deltaTime;
        // The ratio falls from 1 to 0 as the timer runs down, so for a curve running 0 to 1 the
        // point moves from StartPoint to EndPoint; e.g. time 0.5 s, after 0.25 s the ratio is 0.5,
        // halfway on a linear curve.
        animationPoint.position = Vector3.Lerp(turntableMiniUIData.EndPoint.position, turntableMiniUIData.StartPoint.position,
            showAnimationCurve.Evaluate(Mathf.Clamp01(showAnimationTimer / showAnimationTime)));
        // Adds showTurnSpeed degrees per second to the current z angle.
        turntableBG.rotation = Quaternion.Euler(new Vector3(0, 0, turntableBG.transform.eulerAngles.z + showTurnSpeed * Time.deltaTime));
        // The last frame's ratio is clamped to 0, so the point ends on EndPoint before the turn
        // phase begins.
        if(showAnimationTimer < 0)
        {
            ChoseState(TurntableState.TurnAnimation);
        }
    }
    #endregion

    #region 隐藏动画状态
    private void InitHideAnimation()                                        //初始化隐藏动画
    {
        // Blocks taps once the slide-out begins; ReActivation can still restart from here.
        isAnimationCanTouch = false;
        //动画数据初始化------------------
        hideAnimationTime = turntableMiniUIData.HideAnimationTime >= 0 ? turntableMiniUIData.HideAnimationTime : defaultHideAnimationTime;                       //隐藏动画时间
        hideAnimationTimer = hideAnimationTime;                                                                                                                  //隐藏动画计时器
        hideAnimationCurve = turntableMiniUIData.HideAnimationCurve != null ? turntableMiniUIData.HideAnimationCurve : defaultHideAnimationCurve;               //隐藏动画曲线
        //动画参数初始化-------------------
        hideStartPosition = animationPoint.position;
        curAnimation = UpdateHideAnimation;
    }

    private void UpdateHideAnimation()                                      //更新隐藏动画
    {
        hideAnimationTimer -= Time.deltaTime;
        // The ratio runs from 1 to 0, moving the point from hideStartPosition back to StartPoint.
        animationPoint.position = Vector3.Lerp(turntableMiniUIData.StartPoint.position, hideStartPosition, hideAnimationCurve.Evaluate(Mathf.Clamp01(hideAnimationTimer / hideAnimationTime)));
        if (hideAnimationTimer < 0)
        {
            // Unactive resets all timers to -1, so the spin checks below do nothing on this frame.
            ChoseState(TurntableState.Unactive);
        }
        if(turnAnimationTimer >= 0)//在显示动画中直接关闭
        {
            // Still inside the full-speed phase (hidden during the show or early turn): keep
            // spinning at full speed.
            turnAnimationTimer -= Time.deltaTime;
            turntableBG.rotation = Quaternion.Euler(new Vector3(0, 0, turntableBG.transform.eulerAngles.z + 1 * showTurnSpeed * Time.deltaTime));
        }
        if (turnAnimationTimer < 0)//在转速改变动画时会转速改变动画
        {
            // This comes down to the slowdown timer being at or above zero, so a wheel closed
            // mid-slowdown keeps slowing at the same rate while it slides out.
            if (turnAnimationTimer >= 0 || turnAnimationSpeedCutTimer >= 0)
            {
                if (turnAnimationTimer < 0)
                {
                    turnAnimationSpeedCutTimer -= Time.deltaTime;
                    turntableBG.rotation = Quaternion.Euler(new Vector3(0, 0, turntableBG.transform.eulerAngles.z + Mathf.Clamp01(turnAnimationSpeedCutTimer / turnAnimationSpeedCutTime) * showTurnSpeed * Time.deltaTime));
                }
            }
        }
    }
    #endregion

    #region 转动动画
    private void InitTurnAnimation()                                        //转盘转动动画
    {
        // Reloads the turn timers so the turn phase gets its full times after the show used them.
        InitTurnData();
        curAnimation = UpdateTurnAnimation;
    }

    private void InitTurnData()                                             //初始化转动数据
    {
        turnAnimationCurve = turntableMiniUIData.TurnSpeedAniamtionCurve != null ? turntableMiniUIData.TurnSpeedAniamtionCurve : defaultTurnAnimationCurve;                                 //加速动画曲线
        turnAnimationTime = turntableMiniUIData.TurnAniamtionTime >= 0 ? turntableMiniUIData.TurnAniamtionTime : defaultTurnAnimationTime;                                               //加速动画时间
        turnAnimationTimer = turnAnimationTime;                                                                                                                                          //加速动画计时器
        turnSpeed = Mathf.Abs(turntableMiniUIData.TurnSpeed) < TurntableMiniUIData.InvalidTurnSpeed ? turntableMiniUIData.TurnSpeed : defaultTurnSpeed;                            //转速
        turnAnimationSpeedCutTime = turntableMiniUIData.TurnSpeedCutAniamtionTime >= 0 ? turntableMiniUIData.TurnSpeedCutAniamtionTime : defaultTurnSpeedCutAnimationTime;              //转速改变动画时间
        turnAnimationSpeedCutTimer = turnAnimationSpeedCutTime;                                                                                                                          //转速改变动画计时器
    }

    private void UpdateTurnAnimation()                                      //更新转动转速变化动画
    {
        // Full-speed phase: spins at showTurnSpeed until turnAnimationTimer drops below zero.
        if (turnAnimationTimer >= 0)
        {
            turnAnimationTimer -= Time.deltaTime;
            turntableBG.rotation = Quaternion.Euler(new Vector3(0, 0, turntableBG.transform.eulerAngles.z + 1 * showTurnSpeed * Time.deltaTime));
        }
        if(turnAnimationTimer < 0)
        {
            turnAnimationSpeedCutTimer -= Time.deltaTime;
            // The speed factor falls linearly from 1 to 0; e.g. with a cut time of 2 s, one second
            // into the slowdown the wheel turns at half of showTurnSpeed.
            turntableBG.rotation = Quaternion.Euler(new Vector3(0, 0, turntableBG.transform.eulerAngles.z + Mathf.Clamp01(turnAnimationSpeedCutTimer / turnAnimationSpeedCutTime) * showTurnSpeed * Time.deltaTime));
            // Speed has reached zero; the widget now waits before hiding.
            if(turnAnimationSpeedCutTimer < 0)
            {
                ChoseState(TurntableState.WaitHideAnimation);
            }
        }
    }
    #endregion

    #region 等待退出状态
    private void InitWaitHideAnimation()                                    //初始化等待状态
    {
        curAnimation = UpdateWaitHideAnimation;
        // A negative WaitTime uses defaultWaitHideAnimationTime.
        waitHideAnimationTime = turntableMiniUIData.WaitTime >= 0 ? turntableMiniUIData.WaitTime : defaultWaitHideAnimationTime;
        waitHideAnimationTimer = waitHideAnimationTime;
    }

    private void UpdateWaitHideAnimation()                                  //更新等待状态
    {
        // With IsExistWithoutLimitTime the timer never runs down, so the widget waits until a tap,
        // Close, Hide or loss of the reward video.
        if(!turntableMiniUIData.IsExistWithoutLimitTime)
        {
            waitHideAnimationTimer -= Time.deltaTime;
        }
        if(waitHideAnimationTimer < 0 && !turntableMiniUIData.IsExistWithoutLimitTime)
        {
            ChoseState(TurntableState.HideAnimation);
        }
    }
    #endregion
    #endregion
}
