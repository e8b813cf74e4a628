/*
 * Connects the game to the IAP service. Init registers this object as the service delegate and
 * loads the product list that the grant methods and GetOnceIAPRecommend read. A successful
 * Purchase grants the product through GotIAPItem before reporting back. A Restore keeps its
 * callback until OnRestoreArrived receives the result and regrants each restored key through
 * RestoreGotIAPItem. Product rules live in each item's var_name, split on '_': part 1 is a gold
 * amount, and a part 3 above zero marks a one-time product whose ownership is kept in PlayerPrefs
 * under its IAP key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using SelbeRix.App;
using SelbeRix.IAP;
using UnityEngine;

namespace BrivaRix.NorteFen {
    public class IAPController : IIAPDelegate {
        internal List<IAPInfoResource> IAPItems;
        private Action<RestoreData> callBack;
        private IGameController gameController;
        private List<string> saveIAPItem = new List<string>();

        public void Init(IGameController gameController)
        {
            this.gameController = gameController;
            IAPService.Init(true, this);
            IAPItems = IAPService.GetIAPInfoResource();
        }

        public void Restore(Action<RestoreResult> callBack, Action<RestoreData> resotreCallBack)
        {
            // Only the second callback is kept, for OnRestoreArrived to invoke; the first goes
            // straight to the service.
            this.callBack = resotreCallBack;
            IAPService.Restore(callBack);
        }

        public void Purchase(string IAPKey, Action<bool,string> callBack)
        {
            IAPService.Purchase(IAPKey, (PurchaseResult ret) =>
            {
                if(ret == PurchaseResult.Success)
                {
                    // Items are granted before the caller hears of success, so its callback
                    // already sees the new gold or ad removal.
                    GotIAPItem(IAPKey);
                    callBack(true, IAPKey);
                }
                else
                {
                    callBack(false, null);
                }
            } , string.Empty);
        }

        public string GetIAPLocalizedPrice(string iapKey)
        {
            return IAPService.GetIAPLocalizedPrice(iapKey);
        }

        public void OnPurchaseArrived(string iapKey) { }
        public void OnQueryInventoryBegin() { }

        public void OnQueryInventoryEnd(int purchaseCount) { }

        public void GotIAPItem(string iapKey)
        {
            // iapKey should match exactly one entry, because SingleOrDefault throws on duplicates.
            // For var_name "a_100_b_1", part 1 is 100, so 100 gold is granted, and part 3 is 1, so
            // the key is flagged as owned.
            IAPInfoResource ia = IAPItems.SingleOrDefault(t => t.iap_key == iapKey);
            if (int.Parse(ia.var_name.Split('_')[3]) > 0)
            {
                PlayerPrefs.SetInt(iapKey, 1);
            }

            if (int.Parse(ia.var_name.Split('_')[1]) > 0)
            {
                gameController.AddItem(ItemIDType.Gold, int.Parse(ia.var_name.Split('_')[1]), GTAGoldGetType.ForIAP);
                // A gold product also removes ads when it is flagged for that, except on the
                // Amazon Kindle channel, and never grants a second RemoveAd item.
                if(AppService.DistChannels != SelbeRix.Common.DistChannels.Amazon_Kindle 
                    && Convert.ToBoolean(ia.is_removeads) 
                    && gameController.ItemCount(ItemIDType.RemoveAd) <= 0)
                {
                    gameController.AddItem(ItemIDType.RemoveAd, 1, GTAGoldGetType.ForIAP);
                }
            }
            else
            {
                // Without gold, the ad-removal flag alone decides, with no channel check.
                if (Convert.ToBoolean(ia.is_removeads) && Convert.ToBoolean(ia.is_removeads) && gameController.ItemCount(ItemIDType.RemoveAd) <= 0)
                {
                    gameController.AddItem(ItemIDType.RemoveAd, 1, GTAGoldGetType.ForIAP);
                }
            }

            gameController.ResetBanner();
        }

        public void RestoreGotIAPItem(string iapKey)
        {
            // Restored purchases grant no gold, only the one-time flag and ad removal.
            IAPInfoResource ia = IAPItems.SingleOrDefault(t => t.iap_key == iapKey);
            if (int.Parse(ia.var_name.Split('_')[3]) > 0)
            {
                PlayerPrefs.SetInt(iapKey, 1);
            }

            if (Convert.ToBoolean(ia.is_removeads) && gameController.ItemCount(ItemIDType.RemoveAd) <= 0)
            {
                gameController.AddItem(ItemIDType.RemoveAd, 1, GTAGoldGetType.ForIAP);
            }

            gameController.ResetBanner();
        }

        /// <summary>
        /// True once GotIAPItem or RestoreGotIAPItem has stored 1 under this key; a key never
        /// stored reads as 0.
        /// </summary>
        public bool CheckOnceIAPSaved(string iapKey)
        {
            if (PlayerPrefs.GetInt(iapKey, 0) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks items 1 to 3 in order for an unbought one-time product; item 0 is checked only
        /// when the list has five or more items; returns null when none qualifies.
        /// </summary>
        public IAPInfoResource GetOnceIAPRecommend()
        {
            if (IAPItems != null && IAPItems.Count > 0)
            {
                for (int i = 1; i < IAPItems.Count; i++)
                {
                    if (i <= 3)
                    {
                        if (int.Parse(IAPItems[i].var_name.Split('_')[3]) > 0)
                        {
                            if (!CheckOnceIAPSaved(IAPItems[i].iap_key))
                            {
                                return IAPItems[i];
                            }
                        }
                    }
                    else
                    {
                        if (int.Parse(IAPItems[0].var_name.Split('_')[3]) > 0)
                        {
                            if (!CheckOnceIAPSaved(IAPItems[0].iap_key))
                            {
                                return IAPItems[0];
                            }
                        }
                        break;
                    }
                }

            }
            return null;
        }


        public void OnRestoreArrived(RestoreData restoreData)
        {
            // A failed or empty restore grants nothing but still reaches the stored callback.
            if (restoreData != null && restoreData.ret == RestoreResult.Success && restoreData.IAPKeys != null)
            {
                for (int i = 0; i < restoreData.IAPKeys.Count; i++)
                {
                    RestoreGotIAPItem(restoreData.IAPKeys[i]);
                }
            }
            // The callback runs at most once per Restore call and is then cleared; a callback
            // whose Target is null, as for a static method, is skipped and stays stored.
            if (callBack != null && callBack.Target != null)
            {
                callBack(restoreData);
                callBack = null;
            }
        }
    }
}
