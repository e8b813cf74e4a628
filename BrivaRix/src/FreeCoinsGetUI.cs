/*
 * Child panel of the turntable window that grants an item prize directly, with no video. InitUI
 * resets the per-open flags, stores the data and the close callback, and fills the icon and
 * labels; Start wires the buttons once. Both GetBtn and CloseBtn lead to SendReward, which grants
 * the prize once. Gold runs a coin count-up and flight before calling Closed; other items go to
 * GameViewController in a one-entry dictionary and close at once. Closed forwards to the callback
 * supplied by the parent window.
 */
using System;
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


public class FreeCoinsGetUI : MonoBehaviour
{
    #region Component

    [SerializeField]
    private Text RewardNumberLabel;

    [SerializeField]
    private Text CoinText;

    [SerializeField]
    private Button GetBtn;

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
    /// Set by either button. Only GetBtn checks it, and only InitUI clears it.
    /// </summary>
    private bool clickLock = false;
    /// <summary>
    /// Makes SendReward grant at most once between InitUI calls.
    /// </summary>
    private bool sendReward = false;
    /// <summary>
    /// The parent's SetUI supplies its TryClose here; Closed is the only caller.
    /// </summary>
    private Action CloseCallback = null;

    #endregion


    #region UIBase

    void Start()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.AddListener(
                delegate
                {
                    // CloseBtn ignores the lock and still grants the reward. The sendReward guard
                    // stops a tap after GetBtn from granting a second time.
                    clickLock = true;
                    // 添加按键音效
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");

                    SendReward();
                });
        }

        if (GetBtn != null)
        {
            GetBtn.onClick.AddListener(
                delegate
                {
                    if (!clickLock)
                    {
                        clickLock = true;
                        // 添加按键音效
                        MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");

                        SendReward();
                    }
                });
        }
    }

    public void InitUI(FreeCoinsFromTurntableUIData freeCoinsFromTurntableUIData, Action tempCloseCallback)
    {
        sendReward = false;
        clickLock = false;
        CloseCallback = tempCloseCallback;
        data = freeCoinsFromTurntableUIData;

        // If the key has no texture, the icon keeps its prefab sprite. SetNativeSize resizes the
        // Image to fit the new sprite.
        if (ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey) != null)
        {
            RewardIcon.sprite = ResourceManager.TexturePool(freeCoinsFromTurntableUIData.ItemImageKey);
            RewardIcon.SetNativeSize();
        }

        RewardNumberLabel.text = GetRVLabelInfo("FreeCoinsGetUI_AddNumber", data.RewardNumber);
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        TopGoldObj.SetActive(false);
    }

    void Closed()
    {
        // Only a delegate with a target object runs. The parent's TryClose is an instance method,
        // so it qualifies; a callback to a static method would be skipped.
        if (CloseCallback != null && CloseCallback.Target != null)
            CloseCallback();
    }

    #endregion
    
    #region SelfFunc

    private void SendReward()
    {
        if (sendReward)
            return;
        sendReward = true;
        // Gold closes after the coin flight; any other item closes right after the grant.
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
        // Empty, hidden object marking the flight's start at RewardIcon's world position; the
        // completion callback destroys it.
        GameObject temp = new GameObject();
        temp.transform.position = RewardIcon.rectTransform.position;
        temp.hideFlags = HideFlags.HideAndDontSave;
        
        CoinText.text = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Gold].ToString();
        // The true argument makes the 0.2 s delay ignore Time.timeScale.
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
        // Example: 200 gold plus a RewardNumber of 30 counts from 200 to 230 over 0.5 s, showing
        // truncated whole numbers.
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
