/*
 * Runs a coin offer panel that is paid for through a reward video purchase. InitUI must be called
 * first: it stores the data and the close callback, fills the icon, discount and reward labels,
 * and records the current coin count. Buying calls RVPurchase with the IAP key. Success runs
 * SendReward once, which flies coins from the icon and counts the coin label up before calling the
 * close callback; failure unlocks the panel and closes it. clickLock blocks a second purchase
 * while one is running or after close was pressed.
 */
using BrivaRix.Common.Enum;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using SelbeRix.Ads.CP;

public class FreeCoinsBuyUI : MonoBehaviour
    {
        [SerializeField] private Text RewardNumberLabel;
        [SerializeField] private Text CoinText;
        [SerializeField] private Button BuyBtn;
        [SerializeField] private Button CloseBtn;
        [SerializeField] private Transform FlyEndPos;
        [SerializeField] private Image RewardIcon;
        [SerializeField] private GameObject TopGoldObj;
        [SerializeField] private GameObject DiscountObj;
        [SerializeField] private Text DiscountLabel;
        private FreeCoinsFromTurntableUIData data;
        /// <summary>
        /// Blocks BuyBtn while a purchase is running. The close button sets it too, and only InitUI
        /// or a failed purchase clears it.
        /// </summary>
        private bool clickLock;
        private Action CloseCallback;
        /// <summary>
        /// Makes SendReward run once per InitUI, even if the success callback fires again.
        /// </summary>
        private bool sendReward;
        /// <summary>
        /// Coin count read in InitUI; RefleshCoin animates from this value.
        /// </summary>
        private int nowCoinNumber;

        void Start()
        {
            if (CloseBtn != null)
            {
                CloseBtn.onClick.AddListener(() =>
                {
                    clickLock = true;
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    Closed();
                });
            }

            if (BuyBtn != null)
            {
                BuyBtn.onClick.AddListener(() =>
                {
                    if (clickLock)
                    {
                        return;
                    }

                    clickLock = true;
                    MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
                    // The IAP key is passed as a string, and BuySuccessCallback receives the
                    // result.
                    MonoSingleton<GameViewController>.Instance.RVPurchase(data.IapKey.ToString(), BuySuccessCallback);
                });
            }
        }

        public void InitUI(FreeCoinsFromTurntableUIData freeCoinsFromTurntableUIData, Action tempCloseCallback)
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

            DiscountLabel.text = freeCoinsFromTurntableUIData.DiscountInfo;
            RewardNumberLabel.text = GetRVLabelInfo("FreeCoinsBuyUI_AddNumber", data.RewardNumber);
            nowCoinNumber = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Coin];
            CoinText.text = nowCoinNumber.ToString();
            TopGoldObj.SetActive(false);
        }

        void Closed()
        {
            // Skips a null callback and one with no target object (a static method).
            if (CloseCallback != null && CloseCallback.Target != null)
            {
                CloseCallback();
            }
        }

        void BuySuccessCallback(bool result)
        {
            if (result)
            {
                SendReward();
            }
            else
            {
                clickLock = false;
                Closed();
            }
        }

        void SendReward()
        {
            if (sendReward)
            {
                return;
            }
            sendReward = true;
            TopGoldObj.SetActive(true);
            AddReward();
        }

        void AddReward()
        {
            // A temporary hidden object at the icon's world position serves as the start point of
            // the coin fly; it is destroyed when the fly completes.
            GameObject temp = new GameObject();
            temp.transform.position = RewardIcon.rectTransform.position;
            temp.hideFlags = HideFlags.HideAndDontSave;
            // After 0.2 s the label count-up and the coin fly start together. AddGlod is passed 0,
            // and its completion closes the panel.
            DOVirtual.DelayedCall(0.2f, () =>
            {
                RefleshCoin();
                MonoSingleton<GameViewController>.Instance.AddGlod(
                        temp.transform,
                        FlyEndPos,
                        GTAGoldGetType.DailyReward_Watch,
                        0,
                         () =>
                         {
                             UnityEngine.Object.Destroy(temp);
                             Closed();
                         }
                        );
            });
        }

        void RefleshCoin()
        {
            int coinNumber = MonoSingleton<GameViewController>.Instance.GetItemDB()[ItemIDType.Coin];
            // Tweens the label from the InitUI count to the current count over 0.5 s, truncating
            // each value. For example, going from 100 to 300 shows values from 100 up through 299,
            // then 300 at the end.
            DOVirtual.Float(nowCoinNumber, coinNumber, 0.5f, (float x) =>
            {
                CoinText.text = ((int)x).ToString();
            });
        }

        /// <summary>
        /// Formats the text for key with number as its argument, or returns an empty string when
        /// the key is missing.
        /// </summary>
        string GetRVLabelInfo(string key, int number)
        {
            if (!ResourceManager.TextDataPool.ContainsKey(key))
            {
                return string.Empty;
            }
            return string.Format(ResourceManager.TextDataPool[key].Value, number.ToString());
        }
    }
