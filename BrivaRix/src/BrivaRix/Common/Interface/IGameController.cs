/*
 * Sets out the game logic that the views and sub-controllers call, grouped into levels, gameplay,
 * economy and rewards, ads, purchases and settings. It holds only signatures, so any rule of call
 * order or shared state belongs to the implementing class. InitDataController is one caller: it
 * reads the item-open config string and the music path from here and passes its parsed table back
 * through SetItemOpenLevel. GTAController.Init also receives an instance.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using Facebook.Unity;
using SelbeRix.Ads;
using SelbeRix.IAP;
using UnityEngine;

namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// The game logic as the views and sub-controllers see it: levels, inventory, ads, purchases
    /// and settings.
    /// </summary>
    public interface IGameController
    {
        void Init();

        #region Levels
        int CurrentLevelId { get; }
        int MaxLevelId { get; }
        int MaxRewardLevelId { get; set; }
        int GetCountLevelNumber();
        bool IsClearance();
        List<Pack> PackList { get; }
        List<Chapter> ChapterList { get; }
        List<LevelData> LevelList { get; }
        LevelData GetLevel(int levelId);
        Chapter GetChapter(LevelData levelData);
        Pack GetPack(Chapter chapterData);
        /// <summary>
        /// The board of the level in play goes in and out as one string.
        /// </summary>
        string GetPlayData();
        void SavePlayData(string playData);
        void Save();
        #endregion

        #region Gameplay
        void EnterGamePlay(int levelId);
        void ExitGamePlay();
        void LevelCompleted(int levelId);
        /// <summary>
        /// This overload returns nothing. Callers that need to know whether the use went through
        /// must call the count overload below, which returns a bool.
        /// </summary>
        void UseItem(ItemIDType type);
        List<string> Keys { get; }
        LevelCompleteUIType LevelCompleteUIType { get; }
        string Clue { get; }
        bool IsShowClue { get; }
        bool IsShowProcessBar { get; }
        void ShowGameViewUI(string uiName);
        #endregion

        #region Economy and rewards
        /// <summary>
        /// The enum aliases share values, so Coin, Gold and CURRENCY_COIN all read the same entry,
        /// and Hint and TOOL_MAGNIFIER read the same entry too.
        /// </summary>
        Dictionary<ItemIDType, int> ItemDB { get; }
        void AddItem(ItemIDType itemIDType, int count, GTAGoldGetType goldFrom);
        bool UseItem(ItemIDType itemIDType, int count);
        int ItemCount(ItemIDType itemIDType);
        int ItemCost(ItemIDType id);
        bool BuyItem(ItemIDType id, int count);
        /// <summary>
        /// A DailyRewardType value from 0 to 2 is the index of one package in this list.
        /// </summary>
        List<Dictionary<ItemIDType, int>> GetDailyReward();
        void OpenRewardPackage(Dictionary<ItemIDType, int> dailyPackage, GTAGoldGetType getType);
        Dictionary<ItemIDType, int> GetFacebookLoginReward();
        List<TurntableItemData> TurntableItemDataList { get; }
        bool IsCanShowTurntable();
        void AddShowTurntableCount();
        int GetLevelCompleteRVCoinNumber();
        int GetLevelCompleteRVADDCoinTimes();
        int GetLevelShopEndRVCoin();
        int GetOpenBoxEndRvTimesUp();
        int GetTruntableCanAddTimeItemIds(int id);
        int GetRewardAdRewardCount { get; }
        /// <summary>
        /// The RVPartType numbers are the ids of RVPartEnableConfig.
        /// </summary>
        bool PartRVIsOpen(RVPartType tempType);
        /// <summary>
        /// The format is "itemId_openLevel|…". An item that is not listed counts as open from the
        /// start.
        /// </summary>
        string GetOpenItemConfigString { get; }
        void SetItemOpenLevel(Dictionary<ItemIDType, int> openLibrary);
        #endregion

        #region Ads
        bool IsBannerShow { get; }
        float BannerHeight { get; }
        BannerPosition BannerType { get; }
        bool UIHideBanner { get; set; }
        void ResetBanner();
        bool IsInterstitialAvailable();
        void ShowInterstitial(Action<InterstitialStatus> callback);
        bool IsRewardVideoAvailable();
        /// <summary>
        /// AdsController turns viewName into its ad placement.
        /// </summary>
        void ShowRewardVideo(Action<RewardVideoStatus> callback, RewardVideoViewType viewName);
        bool IsCanPlayLevelCompleteRewardVideo(int nowLevelId);
        bool IsCanPlayLastLevelCompleteRewardVideo(int nowLevelId);
        void ShowLevelCompleteRewardVideo(int levelID, int maxRewardLevelID, Action<RewardVideoStatus> callback, RewardVideoViewType viewName);
        bool IsHiCPAdReady { get; }
        void UpdateHiCPAd();
        List<GameObject> GetHiCPAdUnits(int count = 0);
        #endregion

        #region IAP
        List<IAPInfoResource> IAPItems { get; }
        IAPInfoResource GetOnceIAPRecommend();
        bool CheckOnceIAPSaved(string iapKey);
        void Purchase(string IAPKey, Action<bool, string> callBack);
        void Restore(string viewFrom, Action<RestoreResult> callBack, Action<RestoreData> resotreCallBack);
        #endregion

        #region Settings
        bool IsMusicEnable { get; set; }
        bool IsSoundEnable { get; set; }
        bool IsNotificationEnable { get; set; }
        bool IsFacebookLoggedIn { get; }
        bool FacebookIsBusing();
        void FacebookLogIn(FacebookDelegate<ILoginResult> callback);
        void FacebookLogOut(Action callback);
        void ContactUs(Action callback);
        void GotoRate();
        string PrivacyPolicyURL { get; }
        string AppVersion { get; }
        string GetRateConfig { get; }
        string GameLogo { get; }
        string GameBgImg { get; }
        /// <summary>
        /// This is a Resources path. InitDataController offers the music switch only when a clip
        /// loads from it.
        /// </summary>
        string GameBgMusic { get; }
        string GetGameUIType { get; }
        bool SpecialRecommonUIHasOpen { get; set; }
        #endregion
    }
}
