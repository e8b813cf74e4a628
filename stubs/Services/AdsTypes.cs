// Stand-in for the maker's ad SDK types: ad client, cross-promotion contract and result enums.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Ads
{
    /// <summary>The ad-network client the game hands to AdsService.Init.</summary>
    public interface IAdClient
    {
    }

    /// <summary>The stand-in ad network: every ad is filled at once.</summary>
    public class AdClient : IAdClient
    {
    }

    /// <summary>The cross-promotion service AdsService drives (CPService implements it).</summary>
    public interface IHiCP
    {
        event Action OnInitalize;
        event Action OnAdsPrepareCompleted;
        event Action<string> OnAdShowed;
        void Init(string aid, int version, int target, string country);
        void UpdateCP(int levelId);
        List<GameObject> GetAdBoxItems(int count);
    }

    public enum BannerPosition
    {
        TOP = 0,
        BOTTOM = 1,
        BottomCenter = 2
    }

    public enum InterstitialStatus
    {
        FINISH_SUCCESS = 0
    }

    /// <summary>
    /// Events of a rewarded video. The callers name the "rewarded" event five ways, so they are
    /// one value; the switches in FreeCoins*UI (SUCCESS / CREDIT_CLICK / CREDIT_SKIP) and
    /// LevelCompleteUI (RewardCompleted / AnotherReady / RewardCanceled) need the rest distinct.
    /// </summary>
    public enum RewardVideoStatus
    {
        Completed = 0,
        RewardCompleted = Completed,
        SUCCESS = Completed,
        Shown = Completed,
        OnAdRewarded = Completed,
        RewardCanceled = 1,
        CREDIT_SKIP = RewardCanceled,
        CREDIT_CLICK = 2,
        AnotherReady = 3
    }
}
