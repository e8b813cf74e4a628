/*
 * Child panel of the turntable window that offers a choice between the base prize and a larger one
 * earned by watching a rewarded video. CloseBtn grants data.RewardNumber. A successful video
 * grants data.GetTimesRewardNumber and shows it on the label first. Both paths end in
 * SendReward(int), which grants once per InitUI and passes the amount through AddReward and
 * RefleshCoin instead of reading it from data again. Closed forwards to the parent's close
 * callback after the grant.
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
using SelbeRix.Ads.CP;

public class FreeCoinsWatchx2UI : MonoBehaviour
{
    #region Component

    [SerializeField]
    private Text RewardNumberLabel;

    [SerializeField]
    private Text CoinText;
    
    [SerializeField]
    private Button WatchX2Btn;

    [SerializeField]
    private Text WatchX2TimesInfoLabel;

    [SerializeField]
    private Button CloseBtn;
    
    [SerializeField]
    private Transform FlyEndPos;
    
    [SerializeField]
    private Image RewardIcon;
    
    [SerializeField]
    private GameObject TopGoldObj;

    #endregion

    #region Field

    /// <summary>
    /// Shared by both grant paths, so whichever comes first, CloseBtn or a successful video,
    /// decides the amount, and the later one is ignored.
    /// </summary>
    private bool sendReward = false;
    private FreeCoinsFromTurntableUIData data;
    /// <summary>
    /// Guards WatchX2Btn while a video is requested. It is cleared by the 2f timer, a CREDIT
    /// status, or InitUI.
    /// </summary>
    private bool clickLock = false;
    private System.Action CloseCallback;

    #endregion

    #region UIBase

    void Start()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(
                delegate
                {
                    // Setting the lock makes WatchX2Btn ignore later taps, unless a timer from an
                    // earlier tap clears it.
                    clickLock = true;
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    
                    // Grants the base RewardNumber, not the multiplied amount.
                    SendReward(data.RewardNumber);
                });
        }
        
        if (WatchX2Btn != null)
        {
            WatchX2Btn.onClick.AddListener(
                delegate
                {
                    if (!clickLock)
                    {
                        clickLock = true;
                        // Clears the lock after 2f even if no video status arrives.
                        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(2f,delegate
                        {
                            clickLock = false;
                        });
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                        
                        MonoSingleton<GameViewController>.Instance.PlayRewardVideo(RVCallback,RewardVideoViewType.RVTruntable);
                    }
                });
        }
    }

    public void InitUI(FreeCoinsFromTurntableUIData freeCoinsFromTurntableUIData,System.Action tempCloseCallback)
    {
        sendReward = false;
        clickLock = false;
        CloseCallback = tempCloseCallback;
        data = freeCoinsFromTurntableUIData;

        if (ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey) != null)
        {
            RewardIcon.sprite = ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey);
            RewardIcon.SetNativeSize();
        }

        RewardNumberLabel.text = GetRVLabelInfo("FreeCoinsWatchx2UI_AddNumber", data.RewardNumber);
        // AddTimes fills the multiplier label through the same {0} template lookup.
        WatchX2TimesInfoLabel.text = GetRVLabelInfo("FreeCoinsWatchx2UI_AddTimes", data.AddTimes);
        
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        TopGoldObj.SetActive(false);
    }

    void Closed()
    {
        // Runs the parent's callback only when the delegate has a target object, as the instance
        // method TryClose does.
        if (CloseCallback != null && CloseCallback.Target != null)
            CloseCallback();
    }

    #endregion

    #region SelfFunc

    private void RVCallback(RewardVideoStatus result)
    {
        switch (result)
        {
            case RewardVideoStatus.SUCCESS:
                // The label switches to "X" plus the larger amount before the grant; for example,
                // a GetTimesRewardNumber of 100 shows "X100".
                RewardNumberLabel.text = "X" + data.GetTimesRewardNumber.ToString();
                SendReward(data.GetTimesRewardNumber);
                break;
            case RewardVideoStatus.CREDIT_CLICK:
            // These statuses free WatchX2Btn at once; any other non-success status waits for the
            // 2f timer.
            case RewardVideoStatus.CREDIT_SKIP:
                clickLock = false;
                break;
            default:
                break;
        }
    }
    
    private void SendReward(int rewardNumber)
    {
        if (sendReward)
            return;
        sendReward = true;
        // Gold closes after the coin flight; other items close right after the grant.
        if (data.ItenType == ItemIDType.Gold)
        {
            TopGoldObj.SetActive(true);
            AddReward(rewardNumber);
        }
        else
        {
            Dictionary<ItemIDType, int> rewardDic = new Dictionary<ItemIDType, int>();
            rewardDic.Add(data.ItenType, rewardNumber);

            // Non-gold rewards are granted and close the panel at once; gold closes after the
            // coin flight.
            MonoSingleton<GameViewController>.Instance.SendRewardVideoReward(rewardDic);
            Closed();
        }
    }
    
    private void AddReward(int rewardNumber)
    {
        // Hidden empty object marking the flight's start at RewardIcon's world position; it is
        // destroyed in the completion callback.
        GameObject temp = new GameObject();
        temp.transform.position = RewardIcon.rectTransform.position;
        temp.hideFlags = HideFlags.HideAndDontSave;
        
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        // The delayed call captures rewardNumber, so the tween and the flight use the amount
        // chosen at grant time; true makes the delay ignore Time.timeScale.
        DOVirtual.DelayedCall(0.2f, delegate()
        {
            RefleshCoin(rewardNumber);
            MonoSingleton<GameViewController>.Instance.AddGlod(temp.transform,FlyEndPos,GTAGoldGetType.FreeCoinsFromTurntable, rewardNumber,delegate
            {
                Destroy(temp);
                Closed();
            });
        },true);
    }

    private void RefleshCoin(int rewardNumber)
    {
        var currentCoin = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold];
        // Example: 100 gold with a rewardNumber of 300 counts from 100 to 400 over 0.5 s, showing
        // truncated whole numbers.
        DOVirtual.Float(currentCoin, currentCoin+rewardNumber, 0.5f, x =>
        {
            CoinText.text = ((int) x).ToString();
        });
    }

    private string GetRVLabelInfo(string key,int number)
    {
        // Returns an empty label for a missing key; otherwise {0} in the template takes the
        // number.
        if (!ResourceManager.TextDataPool.ContainsKey(key)) return string.Empty;
        return string.Format(ResourceManager.TextDataPool[key].Value, number.ToString());
    }

    #endregion
}
