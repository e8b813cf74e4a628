// Stand-in for the maker's in-app purchase SDK: the catalogue is the game's data file
// IAPCatalog_<AppId>; a purchase answers unpaid and a restore finds nothing.
using System;
using System.Collections.Generic;
using System.Text.Json;
using SelbeRix.App;
using UnityEngine;

namespace SelbeRix.IAP
{
    /// <summary>One store product; var_name carries the game's '_'-separated payload.</summary>
    public class IAPInfoResource
    {
        public string iap_key { get; set; }
        public string var_name { get; set; }
        public string localized_price { get; set; }
        public bool is_removeads { get; set; }
    }

    /// <summary>What the store tells the game (IAPController implements it).</summary>
    public interface IIAPDelegate
    {
        void OnQueryInventoryBegin();
        void OnQueryInventoryEnd(int purchaseCount);
        void OnPurchaseArrived(string iapKey);
        void OnRestoreArrived(RestoreData restoreData);
    }

    public enum PurchaseResult
    {
        Success = 0,
        Failed = 1
    }

    public enum RestoreResult
    {
        Success = 0,
        ERROR = 1,
        NoData = 2,
        NoNetwork = 3
    }

    public class RestoreData
    {
        public RestoreResult ret { get; set; }
        public List<string> IAPKeys { get; set; }
    }

    public static class IAPService
    {
        private static IIAPDelegate listener;
        private static List<IAPInfoResource> catalogue = new List<IAPInfoResource>();
        private static bool payNext;

        /// <summary>
        /// For tests only: the next purchase is paid. No setting, start or host command calls this.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public static void Init(bool debug, IIAPDelegate iapDelegate)
        {
            listener = iapDelegate;
            payNext = false;
            Log("init");
            listener.OnQueryInventoryBegin();
            TextAsset file = Resources.Load<TextAsset>("IAPCatalog_" + AppService.AppId);
            catalogue = file == null ? new List<IAPInfoResource>() : JsonSerializer.Deserialize<List<IAPInfoResource>>(file.text);
            Log(catalogue.Count + " products");
            listener.OnQueryInventoryEnd(0);
        }

        public static List<IAPInfoResource> GetIAPInfoResource()
        {
            return catalogue;
        }

        public static string GetIAPLocalizedPrice(string iapKey)
        {
            IAPInfoResource item = catalogue.Find(t => t.iap_key == iapKey);
            return item == null ? string.Empty : item.localized_price;
        }

        public static void Purchase(string iapKey, Action<PurchaseResult> callback, string payload)
        {
            bool paid = payNext;
            payNext = false;
            Log("purchase " + iapKey + (paid ? ": paid (test)" : ": not paid"));
            if (paid)
            {
                listener?.OnPurchaseArrived(iapKey);
            }
            callback?.Invoke(paid ? PurchaseResult.Success : PurchaseResult.Failed);
        }

        /// <summary>The data arrives before the result, as GameViewController.Restore expects.</summary>
        public static void Restore(Action<RestoreResult> callback)
        {
            Log("restore: no data");
            listener?.OnRestoreArrived(new RestoreData { ret = RestoreResult.NoData, IAPKeys = new List<string>() });
            callback?.Invoke(RestoreResult.NoData);
        }

        private static void Log(string message)
        {
            Debug.Log("iap: " + message);
        }
    }
}
