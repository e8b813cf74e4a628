/*
 * Child panel of the turntable window that grants its prize only after a rewarded video succeeds.
 * InitUI resets the flags and fills the icon and labels. Start wires WatchBtn to play the video
 * with RVCallback as its handler, and wires CloseBtn to close through the parent's callback with
 * no reward. A SUCCESS status reaches SendReward, which grants the prize once. Gold gets a coin
 * count-up and flight that closes when finished; other items get a one-entry dictionary and an
 * immediate close. Unlike the shop window, a failed or skipped video leaves the panel open.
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


public class FreeCoinsWatchUI : MonoBehaviour
{
    #region Component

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

    #region Field

    private FreeCoinsFromTurntableUIData data;
    /// <summary>
    /// Guards WatchBtn while a video is requested. It is cleared by the 2f timer, a CREDIT status,
    /// or InitUI; CloseBtn also sets it so WatchBtn ignores taps while the panel closes.
    /// </summary>
    private bool clickLock = false;
    /// <summary>
    /// Set by the first SendReward after InitUI so a repeated success callback cannot grant twice.
    /// </summary>
    private bool sendReward;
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
                    clickLock = true;
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    
                    // Closes without granting anything.
                    Closed();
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
                        // Clears the lock after 2f even if no video status arrives, so WatchBtn
                        // works again.
                        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(2f,delegate
                        {
                            clickLock = false;
                        });
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                        
                        // Tags the request as RVTruntable, where the shop window uses RVShop.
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

        // The icon keeps its prefab sprite when the key has no texture.
        if (ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey) != null)
        {
            RewardIcon.sprite = ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey);
            RewardIcon.SetNativeSize();
        }

        RewardNumberLabel.text = GetRVLabelInfo("FreeCoinsWatchUI_AddNumber", data.RewardNumber);
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        TopGoldObj.SetActive(false);
    }

    void Closed()
    {
        // Runs the parent's callback only when the delegate has a target object, which holds for
        // the instance method TryClose.
        if (CloseCallback != null && CloseCallback.Target != null)
            CloseCallback();
    }

    #endregion
    
    #region SelfFunc

    private void RVCallback(RewardVideoStatus result)
    {
        // SUCCESS grants the prize. CREDIT_CLICK and CREDIT_SKIP free WatchBtn at once. Any other
        // status leaves the lock for the 2f timer to clear and keeps the panel open.
        switch (result)
        {
            case RewardVideoStatus.SUCCESS:
                SendReward();
                break;
            case RewardVideoStatus.CREDIT_CLICK:
            case RewardVideoStatus.CREDIT_SKIP:
                clickLock = false;
                break;
            default:
                break;
        }
    }
    
    private void SendReward()
    {
        if (sendReward)
            return;
        sendReward = true;
        // Gold closes after the coin flight; other items close right after the grant.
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
            Closed();
        }
    }
    
    private void AddReward()
    {
        // Hidden empty object marking the flight's start at RewardIcon's world position; it is
        // destroyed when the flight completes.
        GameObject temp = new GameObject();
        temp.transform.position = RewardIcon.rectTransform.position;
        temp.hideFlags = HideFlags.HideAndDontSave;
        
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        // The true argument is ignoreTimeScale, so the 0.2 s delay still runs when Time.timeScale
        // is 0.
        DOVirtual.DelayedCall(0.2f, delegate()
        {
            RefleshCoin();
            MonoSingleton<GameViewController>.Instance.AddGlod(temp.transform,FlyEndPos,GTAGoldGetType.FreeCoinsFromTurntable, data.RewardNumber,delegate
            {
                Destroy(temp);
                Closed();
            });
        },true);
    }

    private void RefleshCoin()
    {
        var currentCoin = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold];
        // Example: 500 gold with a RewardNumber of 100 counts from 500 to 600 over 0.5 s,
        // truncating each step to an int.
        DOVirtual.Float(currentCoin, currentCoin+data.RewardNumber, 0.5f, x =>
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
