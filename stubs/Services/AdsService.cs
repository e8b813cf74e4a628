// Stand-in for the maker's ad SDK entry: rewarded videos are always filled and watched to the end,
// interstitials show and close, banners show where asked; every call is logged.
using System;
using System.Collections.Generic;
using SelbeRix.App;
using UnityEngine;

namespace SelbeRix.Ads
{
    public static class AdsService
    {
        private static IHiCP hiCP;

        public static event Action OnHiCPInitalize;
        public static event Action OnHiCPPrepareAdsCompleted;
        public static event Action OnHiCPAdShowed;

        /// <summary>A boot is a fresh process: the service forgets the last run's listeners.</summary>
        static AdsService()
        {
            UnityStandIn.Player.Booting += () =>
            {
                hiCP = null;
                OnHiCPInitalize = null;
                OnHiCPPrepareAdsCompleted = null;
                OnHiCPAdShowed = null;
            };
        }

        /// <summary>Starts the cross-promotion service with this app's id, version 1, its store channel and country.</summary>
        public static void Init(IAdClient adClient, IHiCP cp)
        {
            Log("init " + (adClient == null ? "no client" : adClient.GetType().Name));
            if (cp == null || cp == hiCP)
            {
                return;
            }
            hiCP = cp;
            cp.OnInitalize += () => OnHiCPInitalize?.Invoke();
            cp.OnAdsPrepareCompleted += () => OnHiCPPrepareAdsCompleted?.Invoke();
            cp.OnAdShowed += (adUnitId) =>
            {
                Log("cross-promotion ad shown " + adUnitId);
                OnHiCPAdShowed?.Invoke();
            };
            cp.Init(AppService.AppId, 1, (int)AppService.DistChannels, "US");
        }

        public static void HiCPUpdateCP(int levelId)
        {
            Log("cross-promotion update for level " + levelId);
            hiCP?.UpdateCP(levelId);
        }

        public static List<GameObject> HiCPGetBoxItems(int count)
        {
            Log("cross-promotion box items " + count);
            return hiCP == null ? new List<GameObject>() : hiCP.GetAdBoxItems(count);
        }

        public static void ShowBanner(BannerPosition position)
        {
            Log("show banner " + position);
        }

        public static void HideBanner()
        {
            Log("hide banner");
        }

        public static void ShowInterstitial(Action<InterstitialStatus> callback, string placement)
        {
            Log("interstitial shown and closed '" + placement + "'");
            callback?.Invoke(InterstitialStatus.FINISH_SUCCESS);
        }

        public static bool IsRewardVideoAvailable()
        {
            Log("rewarded video available");
            return true;
        }

        /// <summary>
        /// One watched video reports a single event, the reward: FreeCoinsFromShopUI closes its
        /// window without reward on any other event that came first.
        /// </summary>
        public static void ShowRewardVideo(Action<RewardVideoStatus> callback, string placement)
        {
            Log("rewarded video watched '" + placement + "'");
            callback?.Invoke(RewardVideoStatus.Completed);
        }

        private static void Log(string message)
        {
            Debug.Log("ads: " + message);
        }
    }
}
