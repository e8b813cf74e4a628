/*
 * Gates and shows interstitial, rewarded video and banner ads through AdsService, and tracks
 * whether HiCP content is ready. Each cooldown is a timestamp plus an initial length in seconds
 * set in Init. The availability checks combine the cooldown, the noAds count from
 * GameController.ItemDB and the level at which each ad type starts. Init must run before any other
 * member, because the checks and callbacks read gameController and the timestamps.
 */
using BrivaRix.Common.Enum;
using SelbeRix.Ads;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.NorteFen
{
    sealed class AdsController
    {
        private DateTime lastRVOpenTime;
        private DateTime lastStaticOpenTime;
        private DateTime lastBannerHidenTime;
        private int initRVCD;
        private int initStaticCD;
        private int initBannerCD;
        private GameController gameController;

        /// <summary>
        /// Gives the seconds left: the initial length minus the elapsed seconds rounded up. For
        /// example, initRVCD 30 with 12.4 s elapsed gives 30 - 13 = 17. It reaches 0 once the full
        /// length has passed and keeps going negative after that.
        /// </summary>
        internal int RewardVideoCD => (int)(initRVCD - Math.Ceiling((DateTime.Now - lastRVOpenTime).TotalSeconds));
        internal int StaticCD => (int)(initStaticCD - Math.Ceiling((DateTime.Now - lastStaticOpenTime).TotalSeconds));
        internal int BannerCD => (int)(initBannerCD - Math.Ceiling((DateTime.Now - lastBannerHidenTime).TotalSeconds));
        internal bool IsBannerShow { get; private set; }
        internal BannerPosition BannerType { get; private set; }
        internal bool UIHideBanner { get; set; }

        internal void Init(GameController gameController, IAdClient adClient, int initRVCD, int initStaticCD, int initBannerCD, IHiCP hiCP = null)
        {
            this.gameController = gameController;
            this.initRVCD = initRVCD;
            this.initStaticCD = initStaticCD;
            this.initBannerCD = initBannerCD;
            // All three timestamps start at now, so each cooldown reads its full length right
            // after Init.
            lastStaticOpenTime = System.DateTime.Now;
            lastBannerHidenTime = System.DateTime.Now;
            lastRVOpenTime = System.DateTime.Now;
            // Handlers are attached before AdsService.Init runs, so a HiCP event raised during
            // that call still reaches them.
            HiCPRegisterEvents();
            AdsService.Init(adClient, hiCP);
        }

        internal bool IsInterstitialAvailable
        {
            get
            {
                // True only when the static cooldown is over, the player owns no noAds item and
                // MaxLevelId has reached the Insert ad's StartLevelId.
                if (StaticCD <= 0 && gameController.ItemDB[ItemIDType.noAds] <= 0 && gameController.GetAdConfig(AdsType.Insert).StartLevelId <= gameController.MaxLevelId)
                {
                    return true;
                }
                return false;
            }
        }

        internal bool IsRewardVideoAvailable
        {
            get
            {
                // Unlike the interstitial check, this asks AdsService whether a video is loaded
                // and ignores the noAds item.
                if (AdsService.IsRewardVideoAvailable() && RewardVideoCD <= 0 && gameController.GetAdConfig(AdsType.Reward).StartLevelId <= gameController.MaxLevelId)
                {
                    return true;
                }
                return false;
            }
        }
        internal bool IsBannerAvailable
        {
            get
            {
                if (gameController.ItemDB[ItemIDType.noAds] <= 0 
                    && gameController.GetAdConfig(AdsType.Banner).StartLevelId <= gameController.MaxLevelId
                    && !UIHideBanner
                    && SelbeRix.App.AppService.DistChannels != SelbeRix.Common.DistChannels.jiudao)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// IsBannerShow records that the game wants a banner. ShowInterstitial and ShowRewardVideo
        /// read it to hide the banner and restore it around full-screen ads.
        /// </summary>
        internal void ShowBanner(BannerPosition bannerType)
        {
            IsBannerShow = true;
            BannerType = bannerType;
            AdsService.ShowBanner(bannerType);
        }
        internal void HideBanner()
        {
            IsBannerShow = false;
            // Stamping the hide time restarts BannerCD.
            lastBannerHidenTime = System.DateTime.Now;
            AdsService.HideBanner();
        }

        internal void ShowInterstitial(Action<InterstitialStatus> callback)
        {
            if (IsBannerShow)
            {
                AdsService.HideBanner();
            }
            // The interstitial cooldown starts when the ad is requested, whatever status the
            // callback later reports.
            lastStaticOpenTime = System.DateTime.Now;
            AdsService.ShowInterstitial((interstitialStatus) =>
            {
                callback(interstitialStatus);
                // IsBannerShow stayed true when the banner was hidden above, so the banner is
                // shown again here, at BottomCenter.
                if (IsBannerShow)
                {
                    AdsService.ShowBanner(BannerPosition.BottomCenter);
                }
            }, string.Empty);
        }
        internal void ShowRewardVideo(Action<RewardVideoStatus> callback, RewardVideoViewType viewType)
        {
            if (IsBannerShow)
            {
                AdsService.HideBanner();
            }
            // Each view type maps to a placement name passed to AdsService; an unlisted type sends
            // an empty string.
            string rvStrType = string.Empty;
            switch (viewType)
            {
                case RewardVideoViewType.RVPlay:
                    rvStrType = "rv_play";
                    break;
                case RewardVideoViewType.RVDaily:
                    rvStrType = "rv_daily";
                    break;
                case RewardVideoViewType.RVShop:
                    rvStrType = "rv_shop";
                    break;
                case RewardVideoViewType.RVTruntable:
                    rvStrType = "rv_turntable";
                    break;
                case RewardVideoViewType.RVLevelEnd:
                    rvStrType = "rv_levelend";
                    break;
                default:
                    break;
            }
            AdsService.ShowRewardVideo( (rewardVideoStatus) =>
            {
                if (rewardVideoStatus == RewardVideoStatus.Completed)
                {
                    // Only a completed video restarts the reward cooldown; any other status leaves
                    // RewardVideoCD where it was.
                    lastRVOpenTime = System.DateTime.Now;
                }
                callback(rewardVideoStatus);
                if (IsBannerShow)
                {
                    AdsService.ShowBanner(BannerPosition.BottomCenter);
                }
            }, rvStrType);
        }

        private void HiCPRegisterEvents()
        {
            AdsService.OnHiCPInitalize += HiCPInitalize;
            AdsService.OnHiCPPrepareAdsCompleted += HiCPPrepareAdsCompleted;
            AdsService.OnHiCPAdShowed += HiCPAdShowed;
        }

        private void HiCPInitalize()
        {
            UpdateHiCPAd();
        }

        private void HiCPPrepareAdsCompleted()
        {
            Debug.Log("HiCP------>HiCPPrepareAdsCompleted");
            IsHiCPAdReady = true;
        }

        private void HiCPAdShowed()
        {
            Debug.Log("HiCP------------->HiCPAdShowed");
        }

        internal bool IsHiCPAdReady { get; private set; }

        /// <summary>
        /// Clears the ready flag until the HiCPPrepareAdsCompleted handler sets it again, and
        /// requests content for CurrentLevelId.
        /// </summary>
        internal void UpdateHiCPAd()
        {
            IsHiCPAdReady = false;
            AdsService.HiCPUpdateCP(gameController.CurrentLevelId);
        }
       
        internal List<GameObject> GetHiCPAdUnit(int count = 0)
        {
            return AdsService.HiCPGetBoxItems(count); 
        }
    }
}
