/*
 * UIInit clears the slices of a previous run, places one pooled TurntableItem per data entry
 * around itemPoint at equal angles, and starts the Turn action, which Update calls each frame. The
 * stop button (or the S key) acts once per UIInit: it picks a slice through CurIndex and
 * GetTarget, stores it in itemIndex, and switches to SpeedCut, which rotates turnPoint down to the
 * target angle. When the angle stops changing, the spin count is reported, and after delays set
 * through TimeUtil the prize panel and then the free-coins screen are shown, both reading the
 * slice held in itemIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.UIFramework;
using System.Timers;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using Facebook.MiniJSON;
using DG.Tweening;

/// <summary>
/// Full wheel. It spins at a fixed speed until stopped, picks a weighted prize from the current
/// slice and the ones after it, eases to that slice, then shows the prize and opens the free-coins
/// screen.
/// </summary>
public class TurntableUI : UIWindowBase
{
    /// <summary>
    /// Degrees per second; negative, so Turn lowers the z angle each frame, and SpeedCut uses the
    /// same value as its largest step, e.g. -400 × 0.02 s = -8 degrees per frame.
    /// </summary>
    public const float TURNTABLE_SPEED = -400;
    /// <summary>
    /// Added to this window's own sorting order so mostCanvas draws above the rest of the window.
    /// </summary>
    private const int MOST_CANVAS = 20;
    [SerializeField]
    private GameObject itemPrefab;                                              //单元预制体
    [SerializeField]
    private RectTransform itemPoint;                                            //转盘单元点   
    [SerializeField]
    private RectTransform turnPoint;                                            //转动计算点
    [SerializeField]
    private Button stopBtn;                                                     //转盘停止按钮
    private List<TurntableItem> items = new List<TurntableItem>();              //转盘单元数据
    private Action curAction;                                                   //当前动作
    private TurntableUIData turntableUIData;                                    //转盘UI数据
    private bool isCantouch;                                                    //是否可以点击
    private float targetRoatationZ;                                             //停留目标的角度
    public List<TurntableItemData> TurntableItemDataList = new List<TurntableItemData>();//转盘单元数据集合
    /// <summary>
    /// Number of consecutive slices, starting at the one under the pointer, that GetTarget chooses
    /// among.
    /// </summary>
    private int computeCount = 3;                                               //计算因子
    /// <summary>
    /// Slice chosen by GetTarget; ShowRewardDetails and ShowRewardTip both read it.
    /// </summary>
    private int itemIndex;                                                      //图片ID
    [SerializeField]
    private GameObject turnBackObjPoint;                                        //转动背面物体点
    [SerializeField]
    private GameObject turnTopObjPoint;                                         //转动正面物体点
    [SerializeField]    
    private GameObject turnRewardPoint;                                         //转动奖励点
    [SerializeField]
    private Image itemIcon;                                                     //图片
    [SerializeField]
    private GameObject costPoint;                                               //奖励价格点
    [SerializeField]
    private Text costPriceText;                                                 //奖励价格文本
    [SerializeField]
    private Text rewardText;                                                    //奖励文本
    [SerializeField]
    private float animationTime = 0.5f;                                         //动画时间
    [SerializeField]
    private float delayShowRewardTime = 0.5f;                                   //延迟显示奖励时间
    [SerializeField]
    private float delayShowTipTime = 1f;                                        //延迟显示提示时间                                   

    [SerializeField]
    private GameObject MovePanel;
    [SerializeField]
    private Transform showAnimationPoint;                                       //显示动画点
    private Tweener tweener;
    [SerializeField]
    private Canvas mostCanvas;
    [SerializeField]
    private Transform rewardEffectPoint;                                       //转盘奖励特效点
    private GameObject rewardEffect;
    [SerializeField]
    private AnimationCurve animationCurve;

    private void Start()
    {
        stopBtn.onClick.AddListener(() =>
        {
            StopTurn();
        });
    }

    public override void UIInit(IUIData data)
    {
        GameViewController.Instance.UISafeArea(MovePanel.transform);
        var canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            if (mostCanvas != null)
            {
                mostCanvas.sortingOrder = canvas.sortingOrder + MOST_CANVAS;
            }
        }

        // Back to the spinning layout, since a reused window may still show the last prize.
        stopBtn.gameObject.SetAct(true);
        turnRewardPoint.SetAct(false);
        turnTopObjPoint.SetAct(true);
        turnBackObjPoint.SetAct(true);
        base.UIInit(data);
        // One stop per UIInit: StopTurn clears this and only the next UIInit sets it again.
        isCantouch = true;
        if (items != null)                                                      //清空数据
        {
            // Slices from the previous run go back to the pool before new ones are built.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].MyDestroy();
            }
            items.Clear();
        }
        if (data != null)                                                       //读取转盘数据
        {
            turntableUIData = (TurntableUIData)data;
            TurntableItemDataList = turntableUIData.TurntableItemDatas;
            for (int i = 0; i < TurntableItemDataList.Count; i++)
            {
                if (itemPrefab != null)
                {
                    GameObject itemObj = GameObjectPoolManager.GetObj(itemPrefab);
                    if (itemObj != null)
                    {
                        TurntableItem item = itemObj.GetComponent<TurntableItem>();
                        if (item != null)
                        {
                            item.Init(TurntableItemDataList[i]);
                            items.Add(item);
                            itemObj.transform.SetParent(itemPoint);
                            itemObj.transform.localPosition = Vector3.zero;
                            itemObj.transform.localScale = Vector3.one;
                            // Slice i sits at 360/n × i degrees, e.g. 45 degree steps for 8
                            // slices, the same spacing CurIndex and GetTarget assume.
                            itemObj.transform.localRotation = Quaternion.Euler(0, 0, 360f / TurntableItemDataList.Count * i);
                        }
                    }
                }
            }
        }
        StartTurn();
    }

    private void StartTurn()                                                    //开始转动
    {
        if (isCantouch)
        {
            // Already turning: nothing changes.
            if(curAction != Turn)
            {
                curAction = Turn;
            }
        }
    }

    private void StopTurn()                                                     //停止转动
    {
        if (isCantouch)
        {
            if(curAction != SpeedCut)
            {
                // The target is chosen once, at the moment of the stop, from the slice under the
                // pointer then.
                targetRoatationZ = GetTarget();
                curAction = SpeedCut;
                stopBtn.gameObject.SetAct(false);
            }
        }
        // Cleared even if the wheel is already slowing, so further stops and starts are ignored.
        isCantouch = false;
    }

    private void Update()
    {
        // The Target check skips only a delegate with no target object (a static method).
        if (curAction != null && curAction.Target != null)
        {
            curAction();
        }
        // A and S work like StartTurn and the stop button.
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartTurn();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            StopTurn();
        }
    }

    private void ClickStop()
    {
        StopTurn();
    }

    private void Turn()
    {
        turnPoint.localRotation = Quaternion.Euler(turnPoint.localRotation.eulerAngles.x,
            turnPoint.localRotation.eulerAngles.y, turnPoint.localRotation.eulerAngles.z + TURNTABLE_SPEED * Time.deltaTime);
        // Math.Abs and % 360 keep the stored angle within 0 to 360.
        turnPoint.localEulerAngles = new Vector3(0, 0, Math.Abs(turnPoint.localEulerAngles.z) % 360);                           //bug修复rotation无法自动循环
    }

    private void SpeedCut()
    {
        Vector3 previousAngles = turnPoint.localRotation.eulerAngles;
        // Lerp gives a step toward the target at up to 400 degrees per second, never past it.
        turnPoint.localRotation = Quaternion.Euler(Lerp(turnPoint.localRotation.eulerAngles,
            new Vector3(0, 0, targetRoatationZ), TURNTABLE_SPEED * Time.deltaTime));
        // Once the clamp holds z on the target the frame's change falls under 0.01 degrees;
        // curAction is cleared before the delayed reward so this branch runs once.
        if (Math.Abs(turnPoint.localRotation.eulerAngles.z - previousAngles.z) < 0.01f)
        {
            // Reported once per completed stop.
            GameViewController.Instance.AddShowTurntableCount();
            curAction = null;
            DelayShowRewardDetails();
        }
    }

    public Vector3 Lerp(Vector3 start, Vector3 end, float value)
    {
        // Brings start.z into the range 0 to 360.
        do                                                                       //转换角度为正确表示
        {
            if (start.z >= 360)
            {
                start.z -= 360f;
            }
            if (start.z < 0)
            {
                start.z += 360f;
            }
        }
        while (start.z < 0 || start.z >= 360) ;

        // Shifts end by whole turns until it lies at or below start and less than a full turn
        // under it, so the wheel only ever turns toward lower angles; e.g. start 100 and target
        // 200 give end -160.
        while (true)
        {
            if (end.z - start.z < -360)
            {
                end.z += 360f;
                continue;
            }
            if (end.z - start.z > 0)
            {
                end.z -= 360f;
                continue;
            }
            break;
        }
        // Steps by value (negative) but not past end: start 100, end 30, value -8 gives 92; once a
        // step would pass 30 the result is 30.
        return new Vector3(start.x, start.y, start.z) { z = Mathf.Max(end.z, start.z + value) };
    }

    private float GetTarget()                                           //获取停止点
    {
        if (TurntableItemDataList != null)
        {
            if (TurntableItemDataList.Count > 0)
            {
                List<int> targets = new List<int>();
                int itemCurIndex = CurIndex();
                int targetIndex = itemCurIndex;
                int sumWeigth = 0;
                // Collects computeCount slices from the current one onward, wrapping at the end of
                // the list and going on while the weights sum to zero; with fewer slices than
                // computeCount a slice is listed twice and its weight counted twice.
                do                                                  //获得权重表以及权重总数
                {
                    sumWeigth += TurntableItemDataList[targetIndex].Weight;
                    targets.Add(targetIndex);
                    targetIndex = targetIndex + 1 >= TurntableItemDataList.Count ? 0 : targetIndex + 1;
                }
                while (targets.Count < computeCount || sumWeigth <= 0);
                System.Random random = new System.Random();
                int roll = random.Next(0, sumWeigth);
                // Restarts at the current slice and advances in step with targets, so it ends on
                // the chosen slice.
                targetIndex = itemCurIndex >= TurntableItemDataList.Count ? 0 : itemCurIndex;
                for (int i = 0; i < targets.Count; i++)
                {
                    // Subtracts weights in order until the roll falls inside one; e.g. weights 2,
                    // 5, 3 and roll 4: 4 is not below 2, so roll becomes 2 and the walk moves on,
                    // then 2 < 5 picks the second slice.
                    if (roll >= 0 && roll < TurntableItemDataList[targets[i]].Weight)             //如果随机数在权重范围内
                    {
                        break;
                    }
                    else
                    {
                        roll -= TurntableItemDataList[targets[i]].Weight;
                        targetIndex = targetIndex + 1 >= TurntableItemDataList.Count ? 0 : targetIndex + 1;
                    }
                }
                itemIndex = targetIndex;
                // Integer angle of the chosen slice, e.g. 8 slices and index 3 give 360 - 45 × 3 =
                // 225; index 0 gives 360.
                return 360 - 360 / TurntableItemDataList.Count * targetIndex;
            }
        }
        return 0;
    }

    public int CurIndex()
    {
        int curItem = 0;
        int i = 0;
        // Tests windows from 360 - i × step to that plus one step, in integer degrees, until z
        // falls in one; e.g. with 8 slices z 300 matches i = 2 (270 to 315), z near 0 matches i =
        // 8, which wraps to slice 0, and a z in no window ends at 0 once maxValue turns negative.
        while (true)
        {
            int minValue = 360 - i * 360 / TurntableItemDataList.Count;
            int maxValue = 360 + 360 / TurntableItemDataList.Count - i * 360 / TurntableItemDataList.Count;
            if (turnPoint.localRotation.eulerAngles.z >= minValue)
            {
                if (turnPoint.localRotation.eulerAngles.z <= maxValue)
                {
                    curItem = i;
                    if (curItem >= TurntableItemDataList.Count)
                    {
                        curItem = 0;
                    }
                    break;
                }
            }
            if (maxValue < 0)
            {
                curItem = 0;
                break;
            }
            i++;
        }
        return curItem;
    }

    public void DelayShowRewardDetails()
    {
        TimeUtil.WaitForSecondsDo(delayShowRewardTime, ShowRewardDetails);
    }

    public void ShowRewardDetails()
    {
        costPoint.gameObject.SetAct(false);
        turnRewardPoint.SetAct(true);
        if (tweener != null)
        {
            // Completes a still-running scale tween before a new one starts.
            tweener.Kill(true);
        }

        // The background effect is created once and kept under rewardEffectPoint for later prizes.
        if (rewardEffect == null && ResourceManager.EffectPool("Turntable_Reward_BG_01") != null)
        {
            GameObject effect = ResourceManager.EffectPool("Turntable_Reward_BG_01");
            if (effect != null)
            {
                rewardEffect = Instantiate(effect);
                rewardEffect.transform.SetParent(rewardEffectPoint);
                rewardEffect.transform.localScale = Vector3.one;
                rewardEffect.transform.localPosition = Vector3.zero;
                rewardEffect.transform.localRotation = Quaternion.identity;
            }
        }

        // Scales the prize panel from 0 to 1 over animationTime along animationCurve.
        showAnimationPoint.transform.localScale = Vector3.zero;
        tweener = showAnimationPoint.transform.DOScale(1f, animationTime).SetEase(animationCurve);
        TurntableItemData data = turntableUIData.TurntableItemDatas[itemIndex];
        // The plain count stays if no text template matches the key below.
        rewardText.text = data.AwardCount.ToString();
        if (ResourceManager.TexturePool(data.IconKey) != null)
        {
            itemIcon.gameObject.SetAct(true);
            itemIcon.sprite = ResourceManager.TexturePool(data.IconKey);
            itemIcon.SetNativeSize();
        }
        else
        {
            itemIcon.gameObject.SetAct(false);
        }
        string key = string.Empty;
        string value = data.AwardCount.ToString();
        switch (data.TurntableAwardType)
        {
            case TurntableAwardType.Gold:
                key = "Turntable_RewardGold";
                costPoint.gameObject.SetAct(true);
                var resource = GameViewController.Instance.GetIAPInfo(data.ExtraInfo);
                if (resource != null)
                {
                    // As in TurntableItem: the second underscore-separated piece of var_name
                    // becomes the amount shown, and the localized price goes on the tag.
                    var nameParts = resource.var_name.Split('_');
                    costPriceText.text = resource.localized_price;
                    value = nameParts[1];
                }
                break;
            case TurntableAwardType.Item:
                if (data.ItemIDType == Common.BillingItemIDCode.GOLD_COINS)
                {
                    key = "Turntable_RewardGold";
                }
                else
                {
                    key = "Turntable_RewardItem";
                }
                break;
            case TurntableAwardType.RV:
                key = "Turntable_RV_RewardItem";
                break;
        }

        if (ResourceManager.TextDataPool.ContainsKey(key))
        {
            rewardText.text = string.Format(ResourceManager.TextDataPool[key].Value, value);
        }
        // The free-coins step follows delayShowTipTime after the prize appears.
        TimeUtil.WaitForSecondsDo(delayShowTipTime, ShowRewardTip);
    }

    /// <summary>
    /// If the level-complete window is open by then, the window stays open and the free-coins
    /// screen is not shown.
    /// </summary>
    private void ShowRewardTip()
    {
        if (!GameViewController.Instance.IsHasComlete())
        {
            HiUIManager.Instance.Close(GameViewController.Instance.GetWindowData("TurntableUI"));
            // Looks up the free-coins data by the ID of the slice the wheel stopped on.
            FreeCoinsFromTurntableUIData data = GameViewController.Instance.GetFreeCoinsFromTurntableUIData(turntableUIData.TurntableItemDatas[itemIndex].ID);
            GameViewController.Instance.Show("FreeCoinsFromTurntableUI", data);
        }
    }
}
