/*
 * Acts as the hub between the play controller, the view controller and the config, level data,
 * economy, ad, reward-video, IAP, reward, notification and audio services, and exposes them
 * through one interface. Init must run before any other member, because nearly every member
 * forwards to a sub-controller that Init creates. The play and view controllers are initialised
 * last and receive this instance. Progress is kept in PlayerPrefs under keys such as
 * "CurrentLevel", "MaxCurrentLevel", "GameClearance", "ComingSoon" and "PlayerData".
 * LevelCompleted and CheckLevelComplete move those keys, and Save writes level, board state and
 * inventory in one flush.
 */
using System.Collections.Generic;
using BrivaRix.Common.Interface;
using System;
using BrivaRix.Common.Helper;
using SelbeRix.Ads;
using UnityEngine;
using BrivaRix.IAPFramework;
using Newtonsoft.Json;
using BrivaRix.Common.Enum;
using BrivaRix.Analytics;
using SelbeRix.Analytics;
using Facebook.Unity;
using SelbeRix.Facebook;
using SelbeRix.App;
using SelbeRix.WebView;
using SelbeRix.IAP;
using BrivaRix.UIFramework;
using SelbeRix.Ads.CP;

namespace BrivaRix.NorteFen{
    public class GameController: IGameController {

        /// <summary>
        /// Counts launches on the current calendar day. Init works it out from the saved count and
        /// the saved date.
        /// </summary>
        private int TodayOpenTimes;
        private string PrivacyPolicy;

        /// <summary>
        /// Supplied by the constructor and given this instance in Init. It runs the board, applies
        /// items, and builds the string that Save stores under "CurrentLevelData".
        /// </summary>
        private IPlayController playController;

        private IGameViewController gameViewController;

        /// <summary>
        /// Created in BaseSDKInit. Banner, interstitial, reward-video and HiCP members all forward
        /// to it, so they must not be used before Init.
        /// </summary>
        private AdsController adsController;
        /// <summary>
        /// Created in Init before the level count is known. It receives the reward-video,
        /// turntable, part and item enable configs from appParamsController.
        /// </summary>
        private RewardVideoController rewardVideoController;

        private EconomyController economyController;
        private IAPController iapController;

        private RewardController rewardController;

        private AppParamsController appParamsController;
        private NotificationController notificationController;
        private GameDataController gameDataController;

        /// <summary>
        /// These two are not used by this class itself. They are only handed on to
        /// AdsController.Init.
        /// </summary>
        private IAdClient adClient;
        private IHiCP hiCP;
        /// <summary>
        /// Used as the highest playable level id. For example, with 120 levels, completing level
        /// 120 marks the game cleared, and any level below 120 advances to the next one.
        /// </summary>
        private int MAX_LEVEL_ID = 300;

        /// <summary>
        /// These defaults of 30 are overwritten in Init from the ad config of each ad type, before
        /// BaseSDKInit passes them to AdsController.
        /// </summary>
        public int B_AD_CD = 30;
        public int RV_AD_CD = 30;
        public int STATIC_AD_CD = 30;
        public int STATIC_AD_MIN_LEVEL = 8;
        /// <summary>
        /// Holds the date string saved by the previous launch. Init reads it before storing today's
        /// date under the same key.
        /// </summary>
        private string LastOpenDate = string.Empty;

        /// <summary>
        /// Only stores the dependencies. Every sub-controller is created later by Init.
        /// </summary>
        public GameController (IPlayController playController, IGameViewController gameViewController, IAdClient adClient, IHiCP mhiCP) {
            this.playController = playController;
            this.gameViewController = gameViewController;
            this.adClient = adClient;
            this.hiCP = mhiCP;
        }

        /// <summary>
        /// Order matters. Config loads first, then level data sets MAX_LEVEL_ID, and only then are
        /// saved levels checked against it. Ad cooldowns are read before BaseSDKInit hands them to
        /// AdsController.
        /// </summary>
        public void Init () {
            // Cleared on every launch, so the flag only reflects openings during this session.
            SpecialRecommonUIHasOpen = false;
            appParamsController = new AppParamsController ();
            // Must be initialised first. The reward-video configs, the ad cooldowns, the item
            // prices and the starting counts below all come from it.
            appParamsController.Init ();

            /////游戏数据
            gameDataController = new GameDataController ();
            // GameDataPath appends the app id, so the level list loaded here belongs to the
            // running app.
            gameDataController.Init (GameDataPath);

            rewardVideoController = new RewardVideoController ();
            rewardVideoController.Init (this, appParamsController.RVConfig, appParamsController.RVTruntableConfig, appParamsController.RVPartEnableConfig, appParamsController.RVItemEnableConfig);
            rewardVideoController.InitTurntable (TurntableDataPath);

            // The level count from game data overrides the default of 300.
            MAX_LEVEL_ID = gameDataController.LevelList.Count;

            // Each call looks up the entry of one ad type in GameAdConfigList, so these lines
            // depend on appParamsController.Init having run.
            RV_AD_CD = this.GetAdConfig (AdsType.Reward).Cd;
            STATIC_AD_CD = this.GetAdConfig (AdsType.Insert).Cd;
            B_AD_CD = this.GetAdConfig (AdsType.Banner).Cd;

            // Defaults to 1 on a fresh install, where neither level key exists yet.
            MaxLevelId = PlayerPrefs.GetInt("MaxCurrentLevel",1);

            CurrentLevelId = PlayerPrefs.GetInt("CurrentLevel",1);
            // Runs after CurrentLevelId is loaded and MAX_LEVEL_ID is known, so a cleared game can
            // resume once more levels have been added.
            CheckLevelComplete(CurrentLevelId);
            TodayOpenTimes = PlayerPrefs.GetInt ("TodayOpenTimes", 1);
            LastOpenDate = PlayerPrefs.GetString("LastOpenDate");
            // Today's date is stored before the comparison below, which uses the previously saved
            // value.
            PlayerPrefs.SetString("LastOpenDate", DateTime.Now.Date.ToString());

            DateTime lastOpenDate;
            // Same calendar day increments the counter. A missing or unparsable date, or a
            // different day, resets it to 1.
            if(DateTime.TryParse(LastOpenDate, out lastOpenDate) && DateTime.Compare(lastOpenDate, DateTime.Now.Date) == 0){
                // Pre-increment updates the field and the stored value together. For example, a
                // third launch today turns the saved 2 into 3.
                PlayerPrefs.SetInt("TodayOpenTimes", ++TodayOpenTimes);
            } else {
                TodayOpenTimes = 1;
                PlayerPrefs.SetInt("TodayOpenTimes", TodayOpenTimes);
            }

            // This is the JSON that Save writes from ItemDB, mapping item types to counts.
            var itemDBString = PlayerPrefs.GetString("PlayerData");
            Dictionary<ItemIDType,int> itemDB = new Dictionary<ItemIDType,int>();
            Dictionary<ItemIDType,int> itemCostDB = new Dictionary<ItemIDType,int>();

            // Prices come from config on every launch, so price changes apply to existing saves.
            for (var i = 0; i < this.appParamsController.GameItemConfigList.Count; i++) {
                // Assigning through the indexer means a type listed twice in the config keeps its
                // later price. EconomyController.BuyItem multiplies this per-unit price by the
                // count bought.
                itemCostDB [this.appParamsController.GameItemConfigList [i].ItemIDType] = this.appParamsController.GameItemConfigList[i].initialParice;
            }

            // Saved inventory is used as is, with no config initial counts merged in. Only a fresh
            // install gets the default entries plus the configured starting counts.
            if (!string.IsNullOrEmpty (itemDBString)) {
                // The saved dictionary replaces the defaults entirely, so an item type missing
                // from an old save has no entry until AddItem creates it.
                itemDB = JsonConvert.DeserializeObject<Dictionary<ItemIDType,int>> (itemDBString);
            } else {
                itemDB = new Dictionary<ItemIDType,int> ();
                // The coin entry matters because EnterGamePlay and BuyItem read the coin balance,
                // and ItemCount indexes ItemDB directly.
                itemDB.Add (ItemIDType.CURRENCY_COIN, 0);
                itemDB.Add (ItemIDType.TOOL_CLUE, 0);
                itemDB.Add (ItemIDType.TOOL_MAGNIFIER, 0);
                itemDB.Add (ItemIDType.TOOL_SCISSORS, 0);
                itemDB.Add (ItemIDType.TOOL_EXTRA_WRNO_NUM, 0);
                itemDB.Add (ItemIDType.TOOL_EXTRA_WRNO_PART, 0);
                itemDB.Add (ItemIDType.TOOL_EXTRA_TIME, 0);

                // For example, a config entry giving TOOL_CLUE an initial count of 3 turns its
                // zero default into 3.
                for (var i = 0; i < this.appParamsController.GameItemConfigList.Count; i++) {
                    if (itemDB.ContainsKey (this.appParamsController.GameItemConfigList [i].ItemIDType)) {
                        // Config initial counts add to the zero defaults. Types not listed above
                        // are added.
                        itemDB [this.appParamsController.GameItemConfigList [i].ItemIDType] += this.appParamsController.GameItemConfigList [i].InitialCount;
                    } else {
                        itemDB.Add (this.appParamsController.GameItemConfigList [i].ItemIDType, this.appParamsController.GameItemConfigList [i].InitialCount);
                    }
                }

                // Fresh installs default music and sound on. Existing players keep their stored
                // settings.
                IsMusicEnable = true;
                IsSoundEnable = true;
            }


            // Must exist before playController and the view are initialised, since they read coins
            // through ItemDB.
            economyController = new EconomyController ();
            // EconomyController keeps these very dictionaries, so the itemDB built here is what
            // the ItemDB property returns and what Save serializes.
            economyController.Init (itemDB, itemCostDB);

            notificationController = new NotificationController ();
            // Gets this instance, and its IsEnable is exposed through IsNotificationEnable.
            notificationController.Init (this);

            // Ads, IAP and rewards must exist before playController.Init and the view's Init,
            // since both receive this instance and reach those services through it.
            this.BaseSDKInit ();
            this.LocalDBInit ();

            playController.Init (this);
            this.gameViewController.Init (this);

            // StartUI is the first screen shown once everything is wired.
            this.gameViewController.Show ("StartUI");
        }

        /// <summary>
        /// Creates the SDK-facing controllers in sequence. IAP comes first, then the parameter
        /// request, then ads with the cooldowns read in Init, then the Facebook and analytics
        /// services, then rewards. ResetBanner runs last because it reads adsController.
        /// </summary>
        private void BaseSDKInit () {
            iapController = new IAPController ();
            iapController.Init (this);

            ApiUtils.RequestParams ();

            adsController = new AdsController ();
            // The three cooldowns passed here are the values read from config in Init, not the
            // field defaults.
            adsController.Init (this, adClient, RV_AD_CD, STATIC_AD_CD, B_AD_CD, hiCP);

            FacebookService.Init (null, true);
            GTAController.Init (this);

            rewardController = new RewardController ();
            rewardController.Init (this);

            // The banner state is set once ads are initialised.
            this.ResetBanner();
        }

        /// <summary>
        /// Applies the stored music and sound choices to AudioManager. On a fresh install the
        /// setters in Init already did this once.
        /// </summary>
        private void LocalDBInit () {

            this.SetMusic ();
            this.SetSound ();
        }

        #region GameData
        /// <summary>
        /// The level the player is on. EnterGamePlay, LevelCompleted and CheckLevelComplete set it,
        /// and Save writes it.
        /// </summary>
        public int CurrentLevelId {
            get;
            private set;
        }

        /// <summary>
        /// Flushes straight away, so the board state survives even if the app is killed right
        /// after.
        /// </summary>
        public void SavePlayData (string playData) {
            PlayerPrefs.SetString ("CurrentLevelData", playData);
            PlayerPrefs.Save ();
        }

        public string GetPlayData () {
            return PlayerPrefs.GetString ("CurrentLevelData");
        }

        /// <summary>
        /// Unlike SavePlayData, no PlayerPrefs.Save follows here, so the empty value reaches disk
        /// on the next flush.
        /// </summary>
        public void ClearPlayData () {
            PlayerPrefs.SetString ("CurrentLevelData", string.Empty);
        }

        /// <summary>
        /// A stored value of 0 or a missing key reads as not cleared.
        /// </summary>
        public bool IsClearance () {
            return Convert.ToBoolean (PlayerPrefs.GetInt ("GameClearance"));
        }

        /// <summary>
        /// The highest level unlocked. It is loaded from "MaxCurrentLevel" and only raised by
        /// LevelCompleted and CheckLevelComplete.
        /// </summary>
        public int MaxLevelId {
            get;
            private set;
        }

        /// <summary>
        /// Timing analytics are wrapped so a failure there never blocks progress saving.
        /// </summary>
        public void LevelCompleted(int levelId) {
            try {
                this.LevelCompleteTime = DateTime.Now;
                // The duration is measured from LevelStartTime, which EnterGamePlay sets. For
                // example, 95.5 seconds is reported as "95.5".
                GTAController.GTALevelOutEvent (LevelEndType.complete, (this.LevelCompleteTime - this.LevelStartTime).TotalSeconds.ToString ());
            } catch {

            }

            // This branch covers normal progress. The else branch handles completions played after
            // the game was already cleared.
            if (!this.IsClearance ()) {
                // "CurrentLevel" stores the completed level, not the next one. CheckLevelComplete
                // later adds 1 when the game is cleared.
                if (levelId < MAX_LEVEL_ID) { //章节内递进，下一关
                    // For example, with 120 levels, completing level 5 sets CurrentLevelId to 6
                    // and stores 5. MaxLevelId rises to 6 only if it was 5 or lower.
                    CurrentLevelId = levelId + 1;
                    PlayerPrefs.SetInt ("CurrentLevel", levelId);
                    // The reward-video controller is only told about first-time completions, when
                    // the maximum level advances.
                    if (CurrentLevelId> MaxLevelId) {
                        MaxLevelId = CurrentLevelId;
                        PlayerPrefs.SetInt ("MaxCurrentLevel", MaxLevelId);

                        this.rewardVideoController.LevelFinish (levelId);
                    }
                } else {//已到最大关
                    // Completing the last level leaves CurrentLevelId unchanged and sets both
                    // flags to 1.
                    PlayerPrefs.SetInt ("ComingSoon", 1);
                    PlayerPrefs.SetInt ("GameClearance", 1);
                }
            } else {//清基处理
                // A cleared save that completes a level moves forward if the list now has room.
                // Otherwise it is clamped and "ComingSoon" is set to 2.
                CurrentLevelId = levelId + 1;
                if (CurrentLevelId <= MAX_LEVEL_ID) {
                    MaxLevelId = CurrentLevelId;
                    PlayerPrefs.SetInt ("ComingSoon", 0);
                    PlayerPrefs.SetInt ("GameClearance", 0);
                    PlayerPrefs.SetInt ("MaxCurrentLevel", MaxLevelId);
                    PlayerPrefs.SetInt ("CurrentLevel", levelId);
                } else {
                    // For example, with 120 levels, completing level 120 again gives 121, which
                    // exceeds the limit, so the level is pinned to 120.
                    CurrentLevelId = MAX_LEVEL_ID;
                    PlayerPrefs.SetInt ("ComingSoon", 2);
                    PlayerPrefs.SetInt ("MaxCurrentLevel", MAX_LEVEL_ID);
                    PlayerPrefs.SetInt ("CurrentLevel", levelId);
                }
            }
            // Runs after every completion, whichever branch was taken.
            this.ResetBanner();
        }

        /// <summary>
        /// On launch, a cleared save moves on to the next level if the level list has grown.
        /// Otherwise nothing changes.
        /// </summary>
        private void CheckLevelComplete (int levelId) {
            // For example, a cleared save at stored level 120 with a list grown to 130 gets
            // CurrentLevelId 121 and MaxLevelId 121, and the clearance flag is reset.
            if (this.IsClearance ()) {
                CurrentLevelId = levelId + 1;
                if (CurrentLevelId <= MAX_LEVEL_ID) {
                    MaxLevelId = CurrentLevelId;
                    PlayerPrefs.SetInt ("GameClearance", 0);
                    PlayerPrefs.SetInt ("MaxCurrentLevel", MaxLevelId);
                    PlayerPrefs.SetInt ("ComingSoon", 0);
                    PlayerPrefs.SetInt ("CurrentLevel", levelId);
                } else {
                    // With no new levels, CurrentLevelId returns to the stored level rather than
                    // staying one past the end.
                    CurrentLevelId = levelId;
                }
            }
        }

        /// <summary>
        /// Returns the level count taken from game data in Init, or the default 300 before that.
        /// </summary>
        public int GetCountLevelNumber () {
            return MAX_LEVEL_ID;
        }

        /// <summary>
        /// Returns one package holding 300 coins, whatever levelId is passed.
        /// </summary>
        public List<Dictionary<ItemIDType, int>> GetLevelReward (int levelId) {

            List<Dictionary<ItemIDType, int>> retList = new List<Dictionary<ItemIDType, int>> ();

            Dictionary<ItemIDType, int> listReward1 = new Dictionary<ItemIDType, int> ();

            listReward1.Add (ItemIDType.CURRENCY_COIN, 300);

            retList.Add (listReward1);

            return retList;
        }

        /// <summary>
        /// Creates and initialises the config controller if it is called before Init. Otherwise it
        /// returns the instance Init made.
        /// </summary>
        public AppParamsController GetGameConfigController () {
            if (this.appParamsController == null) {
                this.appParamsController = new AppParamsController ();
                this.appParamsController.Init ();
            }
            return this.appParamsController;
        }


        #endregion


        #region Level


        #endregion


        #region Gameplay

        public void EnterGamePlay (int levelId) {
            // Set before the play controller starts, so PlayGame and the analytics below see the
            // level being entered.
            this.CurrentLevelId = levelId;
            this.playController.CloseView ();
            this.playController.PlayGame ();

            this.rewardVideoController.LevelStart (levelId);

            // Entering the highest unlocked level counts as a fail type, split by whether the
            // level already has player operations. Earlier levels count as a rechallenge.
            if (CurrentLevelId == MaxLevelId) {
                if (this.playController.IsHasOpretion (this.CurrentLevelId)) {
                    // The coin lookup indexes ItemDB directly and throws if no coin entry exists.
                    GTAController.GTALevelEnterEvent (LevelBeginType.RechallengeFail, this.CurrentLevelId, this.economyController.ItemDB [ItemIDType.CURRENCY_COIN].ToString (), MaxLevelId);
                } else {
                    GTAController.GTALevelEnterEvent (LevelBeginType.TransitionFail, this.CurrentLevelId, this.economyController.ItemDB [ItemIDType.CURRENCY_COIN].ToString (), MaxLevelId);
                }
            } else {
                GTAController.GTALevelEnterEvent (LevelBeginType.Rechallenge, this.CurrentLevelId, this.economyController.ItemDB [ItemIDType.CURRENCY_COIN].ToString (), MaxLevelId);
            }

            // Recorded last. LevelCompleted subtracts this from the completion time to get the
            // play duration.
            this.LevelStartTime = DateTime.Now;
        }

        /// <summary>
        /// The play controller reports whether the item was applied some other way. When it reports
        /// false, one unit is deducted from inventory.
        /// </summary>
        public void UseItem (ItemIDType type) {
            // When playController is null the call does nothing and no callback fires.
            if (this.playController != null) {
                this.playController.UseItem (type, (bool UseState) => {
                    if (!UseState) {
                        // Calls the UseItem(ItemIDType, int) overload, which forwards to
                        // EconomyController. The boolean result is discarded, and nothing is saved
                        // here.
                        UseItem (type, 1);
                    }
                });
            }
        }

        public void NextEnterGamePlay (int levelId) {

        }

        public void ExitGamePlay () {
            playController.CloseView ();
        }

        public void PauseGame () {
            this.playController.PauseGame ();
        }

        public void EndGame () {
            this.playController.EndGame ();
        }

        #endregion

        #region ADS

        /// <summary>
        /// Both timestamps start at construction time, so a completion reported without
        /// EnterGamePlay measures from when this object was created.
        /// </summary>
        private System.DateTime LevelStartTime = DateTime.Now;
        private System.DateTime LevelCompleteTime = DateTime.Now;
        private int BANNER_AD_LEVEL = -1;

        //横幅
        public void ShowBanner (BannerPosition bannerType) {
            adsController.ShowBanner(bannerType);

        }

        public void HideBanner () {
            adsController.HideBanner ();
        }

        //插屏
        public void ShowInterstitial (Action<InterstitialStatus> callback) {
            adsController.ShowInterstitial (callback);
        }

        //视频
        public void ShowRewardVideo (Action<RewardVideoStatus> callback, RewardVideoViewType viewName) {
            adsController.ShowRewardVideo (callback, viewName);
        }

        public void ShowLevelCompleteRewardVideo (int levelID, int maxRewardLevelID, Action<RewardVideoStatus> callback, RewardVideoViewType viewName) {
            // The play time is only recorded on a completed reward. Every status is still passed
            // on to the caller.
            adsController.ShowRewardVideo ((RewardVideoStatus status) => {
                if (status == RewardVideoStatus.OnAdRewarded) {
                    this.rewardVideoController.RecordRVPlayTime (levelID);
                }
                if (callback != null) {
                    callback (status);
                }
            }, viewName);
        }

        /// <summary>
        /// The flag lives on AdsController. This property only reads and writes it there.
        /// </summary>
        public bool UIHideBanner {
            get {
                return adsController.UIHideBanner;
            }
            set {
                adsController.UIHideBanner = value;
            }
        }
        public bool IsInterstitialAvailable () {
            return this.adsController.IsInterstitialAvailable;
        }

        public bool IsRewardVideoAvailable () {
            return this.adsController.IsRewardVideoAvailable;
        }

        public bool IsCanPlayLevelCompleteRewardVideo (int nowLevelId) {
            // Passes MaxLevelId, so the decision depends on both the level just played and the
            // highest unlocked level.
            return this.rewardVideoController.IsCanPlayLevelCompleteRewardVideo (nowLevelId, MaxLevelId);
        }

        public bool IsCanPlayLastLevelCompleteRewardVideo (int nowLevelId) {
            return this.rewardVideoController.IsCanPlayLastLevelCompleteRewardVideo (nowLevelId, MaxLevelId);
        }

        public bool IsBannerShow {
            get {
                return this.adsController.IsBannerAvailable;
            }
        }

        public float BannerHeight {
            get {
                // Taken from DPHelper in pixels, not from adsController.
                return DPHelper.GetBannerHeightPixel();
            }
        }

        public BannerPosition BannerType {
            get {
                return this.adsController.BannerType;
            }
        }

        public int RewardVideoAdCD {
            get {
                return this.adsController.RewardVideoCD;
            }
        }

        public int StaticAdCD {
            get {
                return this.adsController.StaticCD;
            }
        }

        public int BannerAdCD {
            get {
                return this.adsController.BannerCD;
            }
        }

        /// <summary>
        /// Shows the banner at the top when ads report one available and hides it otherwise, then
        /// tells the UI so its layout matches.
        /// </summary>
        public void ResetBanner () {
            // IsBannerShow is read again after the show or hide call, so the UI receives the state
            // as it stands afterwards.
            if (this.IsBannerShow) {
                this.adsController.ShowBanner (BannerPosition.TOP);
            } else {
                this.HideBanner ();
            }
            // Both UI calls run on every reset, even when the banner state has not changed.
            MonoSingleton<HiUIManager>.Instance.OnBannerChanged (this.IsBannerShow);
            MonoSingleton<HiUIManager>.Instance.RefreshAllViewBannerState ();
        }

        #endregion

        #region HiCP

        public bool IsHiCPAdReady {
            get {
                return this.adsController.IsHiCPAdReady;
            }
        }

        public void UpdateHiCPAd () {
            this.adsController.UpdateHiCPAd ();
        }

        public List<GameObject> GetHiCPAdUnits (int count = 0) {
            // The default count of 0 is passed unchanged to AdsController.
            return this.adsController.GetHiCPAdUnit (count);
        }

        #endregion

        #region Economy
        /// <summary>
        /// Returns the same dictionary that EconomyController holds. Edits through it skip the
        /// economy methods but are still written by Save.
        /// </summary>
        public Dictionary<ItemIDType, int> ItemDB {
            get {
                return this.economyController.ItemDB;
            }
        }

        /// <summary>
        /// Each grant saves immediately and refreshes the banner.
        /// </summary>
        public void AddItem (ItemIDType itemIDType, int count, GTAGoldGetType goldFrom) {
            // The count is added as given, so a negative count lowers the balance. Save then
            // persists the new inventory together with the current level and board state.
            this.economyController.AddItem (itemIDType, count);

            Save ();
            this.ResetBanner();
            // The analytics event uses the item type's name, whatever the item is.
            GTAController.GTAGetGoldEvent (itemIDType.ToString (), count, goldFrom);
        }

        /// <summary>
        /// Unlike AddItem, no Save follows, so a deduction reaches disk only with a later Save.
        /// </summary>
        public bool UseItem (ItemIDType itemIDType, int count) {
            return this.economyController.UseItem (itemIDType, count);
        }

        public int ItemCount (ItemIDType itemIDType) {
            return this.economyController.ItemCount (itemIDType);
        }

        /// <summary>
        /// Forwards directly, so the economy's exceptions for coins or unpriced items reach the
        /// caller. No Save follows a successful purchase.
        /// </summary>
        public bool BuyItem (ItemIDType id, int count) {
            return this.economyController.BuyItem (id, count);
        }

        #endregion

        #region IAP objects

        public IAPInfoResource GetOnceIAPRecommend () {
            return this.iapController.GetOnceIAPRecommend ();
        }

        #endregion

        #region Settings
        ////设置项
        public bool IsNotificationEnable {
            get {
                // The enabled state is held by NotificationController. Both accessors forward to
                // it.
                return notificationController.IsEnable;
            }
            set {
                notificationController.IsEnable = value;
            }
        }

        //help
        public void ContactUs (Action callback) {
            SupportService.ShowSupport (callback);
        }

        //store
        public void GotoRate () {
            RateReview.RateApp ();
        }

        public string PrivacyPolicyURL {
            get {
                // Comes from the GDPR privacy link in app config.
                return appParamsController.GetGDPRPrivacyUrl();
            }
        }

        /// <summary>
        /// Returns the app version with a "v" prefix, e.g. "v1.2".
        /// </summary>
        public string AppVersion {
            get {
                Debug.Log ("Application.version===>" + Application.version);
                return "v" + Application.version;
            }
        }

        //setting
        public bool IsFacebookLoggedIn {
            get {
                return FacebookService.IsLoggedIn ();
            }
        }

        public void FacebookLogIn (FacebookDelegate<ILoginResult> callback) {
            // LoadingUI is shown before the login request starts.
            this.gameViewController.Show ("LoadingUI");
            FacebookService.LogIn (callback, null);
        }

		public bool FacebookIsBusing ()
		{
			return FacebookService.IsBusying ();
		}

		public void FacebookLogOut (Action callback) {
            this.gameViewController.Show ("LoadingUI");
            FacebookService.LogOut (callback);
        }

        /// <summary>
        /// Returns a fresh dictionary each call, always worth 300 coins.
        /// </summary>
        public Dictionary<ItemIDType, int> GetFacebookLoginReward () {
            Dictionary<ItemIDType, int> items = new Dictionary<ItemIDType, int> ();
            items.Add (ItemIDType.CURRENCY_COIN, 300);
            return items;

        }

        public string ViewFrom {
            get {
                return viewFrom;
            }
        }
        private string viewFrom = string.Empty;
        /// <summary>
        /// The source view is kept so restore handling can read it through ViewFrom.
        /// </summary>
        public void Restore (string viewFrom, Action<RestoreResult> callBack, Action<RestoreData> resotreCallBack) {
            // Overwritten on every restore call, so ViewFrom reports the latest caller.
            this.viewFrom = viewFrom;
            this.iapController.Restore (callBack, resotreCallBack);
        }

        public void Purchase (string IAPKey, Action<bool, string> callBack) {
            this.iapController.Purchase (IAPKey, callBack);
        }

        private string GetIAPLocalizedPrice (string iapKey) {
            return this.iapController.GetIAPLocalizedPrice (iapKey);
        }

        public List<IAPInfoResource> IAPItems {
            get {
                return this.iapController.IAPItems;
            }
        }

        public bool CheckOnceIAPSaved (string iapKey) {
            return this.iapController.CheckOnceIAPSaved (iapKey);
        }

        public List<Dictionary<ItemIDType, int>> GetDailyReward () {
            return this.rewardController.GetDailyReward ();
        }

        public void OpenRewardPackage (Dictionary<ItemIDType, int> dailyPackage, GTAGoldGetType getType) {
            this.rewardController.OpenRewardPackage (dailyPackage, getType);
        }
		public int MaxRewardLevelId
        {
			get{
				// Stored on rewardController. This property only forwards the get and set.
				return this.rewardController.MaxRewardLevelId;
			}
			set{
				this.rewardController.MaxRewardLevelId = value;
			}
		}
        #endregion

		#region  turntable
        public List<TurntableItemData> TurntableItemDataList {
			get {
				return this.rewardVideoController.TurntableItemDataList;
			}
		}

		public bool IsCanShowTurntable()
		{
			// All four conditions must hold: a video is ready, the turntable limit allows it, the
			// player is on the newest level, and the turntable opens at that level.
			return this.IsRewardVideoAvailable () && this.rewardVideoController.IsCanShowTurntable() && this.CurrentLevelId == this.MaxLevelId && this.rewardVideoController.TurntableItemCanOpen(this.MaxLevelId);
		}

		public void AddShowTurntableCount()
		{
			this.rewardVideoController.AddShowTurntableCount ();
		}

		public int GetLevelCompleteRVCoinNumber()
		{
			// The next four getters expose the reward-video controller's configured fields without
			// changing them.
			return this.rewardVideoController.normalLevelRewardNumber;
		}

		public int GetLevelCompleteRVADDCoinTimes()
		{
			return this.rewardVideoController.chapterRewardTimes;
		}

        public int GetLevelShopEndRVCoin() {
            return this.rewardVideoController.shopEndAddNumber;
        }

        public int GetOpenBoxEndRvTimesUp() {
            return this.rewardVideoController.upenBoxRvTimesUp;
        }

		/// <summary>
		/// Forwards the given id unchanged to the turntable lookup.
		/// </summary>
		public int GetTruntableCanAddTimeItemIds(int id) {
			return this.rewardVideoController.TurntableCanAddTimes (id);
		}
		public bool PartRVIsOpen(RVPartType tempType)
		{
			return this.rewardVideoController.PartRVIsOpen (tempType);
		} 

		public bool ItemRVIsOpen(ItemIDType tempType)
		{
			return this.rewardVideoController.ItemRVIsOpen (tempType);
		}
        public void SetItemOpenLevel(Dictionary<ItemIDType, int> openLibrary)
        {
            rewardVideoController.SetItemOpenLevel(openLibrary);
        }
        #endregion
        #region setting

        /// <summary>
        /// Stored as 0 or 1 in PlayerPrefs. Setting it applies to audio at once.
        /// </summary>
        public bool IsMusicEnable {
            get {
                // A missing key reads as 0 and therefore false. That is why Init turns music and
                // sound on explicitly for fresh installs.
                return Convert.ToBoolean (PlayerPrefs.GetInt ("MusicEnable"));
            }
            set {
                PlayerPrefs.SetInt ("MusicEnable", Convert.ToInt32 (value));
                SetMusic ();
            }
        }

        private void SetMusic () {
            if (this.IsMusicEnable) {
                // Plays the resource path from GameBgMusic, which depends on the app id.
                MonoSingleton<AudioManager>.Instance.PlayBgMusic (this.GameBgMusic);
            } else {
                MonoSingleton<AudioManager>.Instance.StopBgMusic ();
            }
        }

        private void SetSound () {
            if (this.IsSoundEnable) {
                MonoSingleton<AudioManager>.Instance.OpenSound ();
            } else {
                MonoSingleton<AudioManager>.Instance.Mute ();
            }
        }

        public bool IsSoundEnable {
            get {
                return Convert.ToBoolean (PlayerPrefs.GetInt ("SoundEnable"));
            }
            set {
                PlayerPrefs.SetInt ("SoundEnable", Convert.ToInt32 (value));
                SetSound ();
            }
        }

        #endregion
        #region Additional Manager Objects
        /// <summary>
        /// Resource paths are suffixed with the app id, so each app build loads its own assets.
        /// </summary>
        public string GameDataPath {
            get {
                // For example, an app id of "12" gives "ConfigData/GameLevel_12". The turntable,
                // logo and music paths below follow the same pattern.
                return "ConfigData/GameLevel_" + GetAppId;
            }
        }

        public string TurntableDataPath
        {
            get
            {
                return "ConfigData/Turntable_" + GetAppId;
            }
        }

        public string GameLogo {
            get {
                return "Logo/Logo_" + GetAppId;
            }
        }

        public string GameBgMusic {
            get {
                return "BGMusic/BgMusic_" + GetAppId;
            }
        }

        public string GameBgImg {
            get {
                return this.appParamsController.BgKey;
            }
        }

        public string GetGameUIType {
            get {
                return this.appParamsController.GameUIType;
            }
        }

        public int GetRewardAdRewardCount {
            get {
                // Returns the same value as GetLevelShopEndRVCoin.
                return this.GetLevelShopEndRVCoin ();
            }
        }

        public string GetOpenItemConfigString {
            get {
                return this.appParamsController.GameOpenItemConfigString;
            }
        }

        public string GetRateConfig {
            get {
                return this.appParamsController.RateConfig;
            }
        }

        public string GetExtraFullNumberString {
            get {
                return this.appParamsController.ExtraFullNumber;
            }
        }

        public int ItemCost (ItemIDType id) {
            // Reads the price from the config list on each call, not from the price table that
            // EconomyController holds.
            return this.appParamsController.GetItemPrice (this.appParamsController.GameItemConfigList, id);
        }

        public AppParamsController.GameAdConfig GetAdConfig (AdsType id) {
            return this.appParamsController.GetGameAdConfig (this.appParamsController.GameAdConfigList, id);
        }

        /// <summary>
        /// Writes level, board state and inventory together, then flushes to disk.
        /// </summary>
        public void Save () {
            // Writes CurrentLevelId itself, while LevelCompleted writes the completed level's id
            // under this key. Whichever runs last decides what Init reads on the next launch.
            PlayerPrefs.SetInt ("CurrentLevel", this.CurrentLevelId);
            // Asks playController for its current save string, so this needs playController.Init
            // to have run.
            PlayerPrefs.SetString ("CurrentLevelData", playController.GetSaveString());
            // Serializes the dictionary that EconomyController holds. Init reads this JSON back on
            // the next launch.
            PlayerPrefs.SetString ("PlayerData", JsonConvert.SerializeObject (this.ItemDB));
            
            PlayerPrefs.Save ();
        }

        public void ShowGameViewUI (string uiName) {
            this.gameViewController.Show (uiName);
        }
        #endregion

        #region Game Data
        /// <summary>
        /// These lists and lookups forward to the game data loaded from GameDataPath in Init.
        /// </summary>
        public List<Pack> PackList {
            get {
                return this.gameDataController.PackList;
            }
        }

        public List<Chapter> ChapterList {
            get {
                return this.gameDataController.ChapterList;
            }
        }

        public List<LevelData> LevelList {
            get {
                return this.gameDataController.LevelList;
            }
        }

        public LevelData GetLevel (int levelId) {
            return this.gameDataController.GetLevel (levelId);
        }

        public Chapter GetChapter (LevelData levelData) {
            return this.gameDataController.GetChapter (levelData);
        }

        public Pack GetPack (Chapter chapterData) {
            return this.gameDataController.GetPack (chapterData);
        }

        #endregion

        /// <summary>
        /// The next five members forward directly to the play controller's current values.
        /// </summary>
        public List<string> Keys {
            get {
                return playController.Keys;
            }
        }

        public LevelCompleteUIType LevelCompleteUIType {
            get {
                return playController.LevelCompleteUIType;
            }
        }

        public string Clue {
            get {
                return playController.Clue;
            }
        }

        public bool IsShowClue {
            get {
                return playController.IsShowClue;
            }
        }

        public bool IsShowProcessBar {
            get {
                return playController.IsShowProcessBar;
            }
        }

        public string GetAppId {
            get {
                // Every resource path above is built from this id.
                return AppService.AppId;
            }
        }

        /// <summary>
        /// Read from PlayerPrefs rather than the field, so it returns the value stored during Init.
        /// </summary>
        public int GetAppTodayOpenTimes {
            get {
                return PlayerPrefs.GetInt ("TodayOpenTimes");
            }
        }

        /// <summary>
        /// Init resets it to false, and callers may set it during the session.
        /// </summary>
        public bool SpecialRecommonUIHasOpen {
            get;
            set;
        }

        public Rect SafeArea {
            get {
                // Unity's safe area in screen pixels, read fresh on each access.
                return Screen.safeArea;
            }
        }

    }
}
