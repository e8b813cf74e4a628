/*
 * Connects the game's UI windows to an injected IGameController. The Get...UIData methods read
 * controller state and pack it into one data object per window. That state covers levels and
 * chapters, the item database, the IAP catalog, ad availability and Facebook status. Setters and
 * action methods pass user choices and purchases back to the controller. GetWindowData maps a
 * window name to a prefab path, a UI type and newly built data, and Show, Refresh and Close hand
 * that to HiUIManager. Init must run before any member that uses the controller, and reward-video
 * results are also broadcast to handlers added through RegisterRV.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using BrivaRix.Common;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.NorteFen.Data;
using BrivaRix.NorteFen.View;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.CallaVik.Controller;
using BrivaRix.UIFramework;
using HiBaseDLL;
using SelbeRix.Ads;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.IAP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SelbeRix.Ads.CP;

namespace BrivaRix.NorteFen.View
{
    /// <summary>
    /// Exposed as a MonoSingleton and also reached from inside its own methods through
    /// MonoSingleton&lt;GameViewController&gt;.Instance, for example in GetLevelCompleteUIData and
    /// ConnectFB.
    /// </summary>
    public class GameViewController : MonoSingleton<GameViewController>, IGameViewController
    {
        #region 字段
        /// <summary>
        /// Assigned only by Init. Nearly every getter, setter and action below dereferences it, so
        /// calling them before Init throws a NullReferenceException.
        /// </summary>
        private IGameController gameController;
        /// <summary>
        /// Ratio of 1334 to the screen height in pixels, computed once when the field initializer
        /// runs. For a 2668-pixel-high screen it is 1334 / 2668 = 0.5. UISafeArea uses it to scale
        /// the safe-area inset, and it is not recomputed if Screen.height changes later.
        /// </summary>
        private float screenAdaptValue = 1334f / Screen.height;
        /// <summary>
        /// When true, several getters fill their data with fixed sample values instead of reading
        /// the controller. Being private and never assigned here, it stays false, so the controller
        /// branches are the ones that run.
        /// </summary>
        private bool IsDataDebugMode = false;

        #endregion
        #region 共通方法
        /// <summary>
        /// Stores the controller that every other member reads from. A second call replaces it for
        /// all later calls.
        /// </summary>
        public void Init(IGameController gameController)
        {
            this.gameController = gameController;
        }
        #endregion

        #region 编辑部分
        #region 获得数据
        /// <summary>
        /// 获取金币关卡界面数据
        /// </summary>
        /// <returns></returns>
        public LevelUIData GetLevelUIData()
        {
            LevelUIData data = new LevelUIData();
            var packItemData = new PackItemData()
            {
                Id = 1,
                CurrentStarCount = 0,
                TotalStarCount = 5,
                LevelDatas = new List<LevelItemData>()
                {
                    new LevelItemData
                    {
                        Id = 1,
                        State = PackAndLevelState.UnLock
                    },
                    new LevelItemData
                    {
                        Id = 2,
                        State = PackAndLevelState.UnLock
                    }
                },
                State = PackAndLevelState.UnLock
            };
            return data;
        }

        /// <summary>
        /// 获取开始界面数据
        /// </summary>
        /// <returns></returns>
        public StartUIData GetStartUIData()
        {
            StartUIData data = new StartUIData();
            if (IsDataDebugMode)
            {
                data.FBConnectReward = 200;
                data.CurrentLevelId = 124;
                data.Gold = 60000;
            }
            else
            {
                // Both FBConnectReward and Gold index a Dictionary<ItemIDType, int> by the gold
                // key, so a dictionary without a gold entry throws KeyNotFoundException. IsFBLogin
                // is set only on this branch, so the debug branch leaves it false.
                data.FBConnectReward = gameController.GetFacebookLoginReward()[ItemIDType.ITEM_GOLD];
                data.CurrentLevelId = gameController.MaxLevelId;
                data.Gold = gameController.ItemDB[ItemIDType.ITEM_GOLD];
                data.IsFBLogin = gameController.IsFacebookLoggedIn;
            }
            return data;
        }

        /// <summary>
        /// 获取关卡完成界面数据
        /// </summary>
        /// <returns></returns>
        public LevelCompleteUIData GetLevelCompleteUIData()
        {
            // Starts null. Both branches below assign a new object, so the method never returns
            // null.
            LevelCompleteUIData data = null;
            if (IsDataDebugMode)
            {
                data = new LevelCompleteUIData()
                {
                    AnswerList = new List<string>()
                    {
                        "apple",
                        "people",
                        "foot"
                    },
                    Clue = "China",
                    ShowClue = true,
                    LevelCompleteUIType = LevelCompleteUIType.Anagram,
                    LevelId = 34,
                    Reward = 66,
                    PackId = 10,
                    PackLevelCount = 10,
                    PackLevelProgress = 3,
                    IsShowProgressBar = true,
                };
            }
            else
            {
                data = new LevelCompleteUIData();
                data.AnswerList = gameController.Keys;
                data.ShowClue = gameController.IsShowClue;
                data.IsShowProgressBar = gameController.IsShowProcessBar;
                // Clue is copied only when the clue is to be shown. Otherwise it keeps the default
                // of a new LevelCompleteUIData.
                if (gameController.IsShowClue)
                {
                    data.Clue = gameController.Clue;
                }
                data.LevelCompleteUIType = gameController.LevelCompleteUIType;
                data.LevelId = gameController.CurrentLevelId;
                // showLevelId drives all chapter, progress and reward lookups below. It differs
                // from LevelId only in the ComingSoon case that follows.
                var showLevelId = gameController.CurrentLevelId;
                // When the controller reports clearance and the "ComingSoon" preference is 1, the
                // lookups move one level ahead. For CurrentLevelId 50, showLevelId becomes 51, so
                // the showLevelId - 1 lookups read level 50 rather than 49.
                if (MonoSingleton<GameViewController>.Instance.IsClearance() && PlayerPrefs.GetInt("ComingSoon", 0) == 1)
                {
                    showLevelId += 1;
                }
                // Every lookup below uses showLevelId - 1, so ids of 1 or less skip them entirely.
                // In that case the progress bar is hidden and Reward is 0. For example,
                // showLevelId 1 takes the else branch.
                if (showLevelId > 1)
                {
                    // GetChapter and GetLevel repeat the same lookup for showLevelId - 1 on every
                    // call here. If the level or its chapter is not found they return null, and
                    // the member access throws.
                    data.PackId = GetChapter(showLevelId - 1).ChapterInfo.SubjectId;
                    data.PackLevelCount = GetChapter(showLevelId - 1).LevelDataList.Count;
                    // One-based position inside the chapter. For example, a level SubjectId of
                    // 300034 in a chapter whose first level is 300031 gives 300034 - 300031 + 1 = 4.
                    data.PackLevelProgress = GetLevel(showLevelId - 1).SubjectId - GetChapter(showLevelId - 1).MinLevel.SubjectId + 1;
                    // Reward and video fields are filled only when showLevelId exceeds
                    // MaxRewardLevelId. With MaxRewardLevelId 40, showLevelId 41 fills them, while
                    // showLevelId 40 leaves Reward, RVAddTimes, RVAddNumber and NeedShowRV at
                    // their defaults.
                    if (gameController.MaxRewardLevelId < showLevelId)
                    {
                        var levelRewardInfo = GetLevel(showLevelId - 1).RewardItemList;
                        data.Reward = GetRewardGoldCount(levelRewardInfo);
                        // Picks the chapter-end branch by comparing the level id with the chapter
                        // MaxLevel SubjectId modulo 300000. A MaxLevel SubjectId of 300040 gives
                        // 40, so showLevelId 41 takes this branch. That branch adds the chapter
                        // gold to the level gold, uses the controller's multiplier and sets no
                        // flat bonus.
                        if (showLevelId - 1 == GetChapter(showLevelId - 1).MaxLevel.SubjectId % 300000)
                        {
                            var chapterRewardInfo = GetChapter(showLevelId - 1).ChapterInfo.RewardItemList;
                            data.Reward += GetRewardGoldCount(chapterRewardInfo);
                            data.RVAddTimes = GetLevelEndRVAddTimes();
                            data.RVAddNumber = 0;
                            data.NeedShowRV = NeedShowLastLevelEndRVUI();
                        }
                        else
                        {
                            // Non-final levels use a multiplier of 1 plus a flat bonus amount from
                            // the controller, and the other video gate decides whether the video
                            // is offered.
                            data.RVAddTimes = 1;
                            data.RVAddNumber = GetLevelEndRVAddNumber();
                            data.NeedShowRV = NeedShowNormalLevelEndRVUI();
                        }
                    }
                }
                else
                {
                    data.IsShowProgressBar = false;
                    data.Reward = 0;
                }
            }

            return data;
        }

        /// <summary>
        /// Returns the Count of the first reward entry whose ItemId equals the gold item id. It
        /// returns 0 for a null list or when no entry matches. List.Find stops at the first match,
        /// so for the entries gold 30 and gold 10 the result is 30, not 40.
        /// </summary>
        private int GetRewardGoldCount(List<RewardItem> list)
        {
            if (list != null)
            {
                var item = list.Find(t => t.ItemId == (int)ItemIDType.ITEM_GOLD);
                if (item != null)
                {
                    return item.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// 获取每日奖励选择界面数据
        /// </summary>
        /// <returns></returns>
        public DailyRewardSelectUIData GetDailyRewardSelectUIData()
        {
            // Reads entries 0, 1 and 2 of the daily reward list and the gold amount in each. The
            // controller must therefore return at least three entries, each holding a gold key, or
            // the indexers throw.
            DailyRewardSelectUIData data = new DailyRewardSelectUIData();
            data.DailyRewardList = gameController.GetDailyReward();
            data.OneRewardNum = data.DailyRewardList[0][ItemIDType.ITEM_GOLD];
            data.ThreeRewardNum = data.DailyRewardList[1][ItemIDType.ITEM_GOLD];
            data.TwoRewardNum = data.DailyRewardList[2][ItemIDType.ITEM_GOLD];
            return data;
        }

        /// <summary>
        /// 获取每日奖励领取界面数据
        /// </summary>
        /// <returns></returns>
        public DailyRewardGetUIData GetDailyRewardGetUIData()
        {
            // Unity's integer Random.Range excludes its upper bound, so RewardNum is 50 to 79. A
            // new value is drawn on every call.
            return new DailyRewardGetUIData()
            {
                RewardNum = UnityEngine.Random.Range(50, 80)
            };
        }

        /// <summary>
        /// 获取评论界面数据
        /// </summary>
        /// <returns></returns>
        public RateUIData GetRateUIData()
        {
            RateUIData data = new RateUIData();
            if (IsDataDebugMode)
            {
                data.LevelId = 1;
                data.RewardGoldNum = 0;
            }
            else
            {
                // GetRateConfig is read as "level_gold". "12_100" gives LevelId 12 and
                // RewardGoldNum 100. A string without an underscore throws
                // IndexOutOfRangeException, and a non-numeric part throws FormatException. The
                // string is split once for each field.
                data.LevelId = int.Parse(gameController.GetRateConfig.Split('_')[0]);
                data.RewardGoldNum = int.Parse(gameController.GetRateConfig.Split('_')[1]);
            }
            return data;
        }

        /// <summary>
        /// 获取金币关卡界面数据
        /// </summary>
        /// <returns></returns>
        public PackUIData GetPackUIData()
        {
            PackUIData data = new PackUIData();
            if (IsDataDebugMode)
            {
                data.CurrLevelId = 200;
                data.Gold = 2500;
            }
            else
            {
                data.CurrLevelId = gameController.MaxLevelId;
                data.Gold = gameController.ItemDB[ItemIDType.ITEM_GOLD];
                // The list properties pass the controller's own lists through, and the structure
                // type is fixed to ExpandLevel.
                data.LevelList = this.LevelList;
                data.PackStructureType = PackStructureType.ExpandLevel;
                data.ChapterList = ChapterList;
                data.PackList = PackList;
                // The current level, chapter and pack all come from MaxLevelId, not
                // CurrentLevelId. GetChapter and GetPack return null when the level or chapter
                // cannot be found.
                data.CurrentLevel = GetLevel(data.CurrLevelId);
                data.CurrentChapter = GetChapter(data.CurrLevelId);
                data.CurrentPack = GetPack(data.CurrLevelId);
            }
            return data;
        }

        /// <summary>
        /// 获取设置界面数据
        /// </summary>
        /// <returns></returns>
        public SettingsUIData GetSettingsUIData()
        {
            // Every field comes from the controller except ShowMusicSetting, which is read from
            // the InitDataController singleton.
            return new SettingsUIData()
            {
                IsNotificationEnable = gameController.IsNotificationEnable,
                IsMusicEnable = gameController.IsMusicEnable,
                IsSoundEnable = gameController.IsSoundEnable,
                Version = gameController.AppVersion,
                ShowMusicSetting = Singleton<InitDataController>.Instance.ShowMusicSetting,
                IsFacebookLoggedIn = gameController.IsFacebookLoggedIn
            };
        }

        /// <summary>
        /// 获取商店界面数据
        /// </summary>
        /// <returns></returns>
        public ShopUIData GetShopUIData()
        {
            ShopUIData data = new ShopUIData();
            data.IsRemoveAds = HasBuyRemove();
            // A non-empty IAP catalog supplies the items through GetAllShopItemShowDatas. A null
            // or empty catalog falls back to the fixed list of four sample entries below.
            if (gameController.IAPItems != null && gameController.IAPItems.Count > 0)
            {
                List<ShopItemData> list = new List<ShopItemData>();
                var showDatas = GetAllShopItemShowDatas();
                for (int i = 0; i < showDatas.Count; i++)
                {
                    // An entry that grants gold is dropped once CheckOnceIAPSaved reports its IAP
                    // key. Entries with Gold 0 are always kept, so a saved 500-gold key is hidden
                    // while a saved 0-gold key stays.
                    if (showDatas[i].Gold > 0 && gameController.CheckOnceIAPSaved(showDatas[i].IapKey))
                    {
                        continue;
                    }
                    else
                    {
                        list.Add(showDatas[i]);
                    }
                }
                data.ShopItems = list;
            }
            else
            {
                // Fallback entries with literal price strings and fixed ids 1 to 4. Only
                // IAP-derived entries carry an IapKey.
                data.ShopItems = new List<ShopItemData>()
                {
                    new ShopItemData()
                    {
                        Id = 1,
                        BuyType = ShopBuyType.Nomal,
                        Gold =100,
                        Discount = 0,
                        Price = "$9.99",
                        RecommendType = RecommendType.RT_HOT,
                        RemoveAds = true
                    },
                    new ShopItemData()
                    {
                        Id = 2,
                        BuyType = ShopBuyType.OnlyOnce,
                        Gold =1000,
                        Discount = 20,
                        Price = "$19.99",
                        RecommendType = RecommendType.RT_ALMOST_END,
                        RemoveAds = true
                    },
                    new ShopItemData()
                    {
                        Id = 3,
                        BuyType = ShopBuyType.OnlyOnce,
                        Gold =2000,
                        Discount = 40,
                        Price = "$29.99",
                        RecommendType = RecommendType.None,
                        RemoveAds = false
                    },
                    new ShopItemData()
                    {
                        Id = 4,
                        BuyType = ShopBuyType.Nomal,
                        Gold =19999,
                        Discount = 0,
                        Price = "$39.99",
                        RecommendType = RecommendType.None,
                        RemoveAds = false
                    }
                };
            }
            return data;
        }
        /// <summary>
        /// 为展示数据做准备
        /// </summary>
        private List<ShopItemData> GetAllShopItemDatas()
        {
            // Decodes each var_name split on '_' by position: 0 Id, 1 Gold, 3 BuyType, 4 Discount,
            // 5 RecommendType, 6 show flag, 7 ShopShowIndex, 8 ShowIcon. Field 2 is not read. Only
            // entries whose field 6 is "0" are kept. For example, "7_1000_0_1_20_2_0_4_coin" gives
            // Id 7, Gold 1000, BuyType value 1, Discount 20, RecommendType value 2, ShopShowIndex
            // 4 and ShowIcon "coin".
            List<ShopItemData> list = new List<ShopItemData>();
            for (int i = 0; i < gameController.IAPItems.Count; i++)
            {
                // A field holding anything but an integer makes Convert.ToInt32 throw
                // FormatException. An unknown enum name makes Enum.Parse throw ArgumentException.
                var varNames = gameController.IAPItems[i].var_name.Split('_');
                if (varNames.Length > 6 && varNames[6] == "0")
                {
                    // RemoveAds here copies is_removeads directly, without the ownership and
                    // channel rules applied in GetAllShopItemShowDatas. Purchase relies on this
                    // list to find the gold of any bought key.
                    list.Add(new ShopItemData()
                    {
                        IapKey = gameController.IAPItems[i].iap_key,
                        Price = gameController.IAPItems[i].localized_price,
                        RemoveAds = Convert.ToBoolean(gameController.IAPItems[i].is_removeads),
                        Id = Convert.ToInt32(varNames[0]),
                        Gold = Convert.ToInt32(varNames[1]),
                        BuyType = (ShopBuyType)Enum.Parse(typeof(ShopBuyType), varNames[3]),
                        Discount = Convert.ToInt32(varNames[4]),
                        RecommendType = (RecommendType)Enum.Parse(typeof(RecommendType), varNames[5]),
                        ShopShowItem = varNames[6] == "0",
                        ShopShowIndex = Convert.ToInt32(varNames[7]),
                        ShowIcon = varNames[8]
                    });
                }
            }
            // Sorts ascending by ShopShowIndex. List.Sort is not stable, so entries with equal
            // indexes may come back in any order.
            list.Sort((ShopItemData x, ShopItemData y) =>
            {
                if (x.ShopShowIndex > y.ShopShowIndex)
                {
                    return 1;
                }
                else if (x.ShopShowIndex < y.ShopShowIndex)
                {
                    return -1;
                }
                return 0;
            });
            return list;
        }

        /// <summary>
        /// 获取所有商店显示道具
        /// </summary>
        /// <returns></returns>
        private List<ShopItemData> GetAllShopItemShowDatas()
        {
            // Uses the same var_name layout and show-flag filter as GetAllShopItemDatas. It also
            // adjusts which items appear and whether they advertise ad removal, depending on the
            // channel and whether the remove-ad item is owned.
            List<ShopItemData> list = new List<ShopItemData>();
            for (int i = 0; i < gameController.IAPItems.Count; i++)
            {
                // Owning the remove-ad item means an ItemCount above 0. The value is the same on
                // every pass, although it is recomputed in each iteration.
                var ownsRemoveAd = gameController.ItemCount(ItemIDType.ITEM_REMOVE_AD) > 0;
                // On the Apple channel an item counts as remove-ads only if it is flagged and
                // grants no gold in field 1. On other channels the flag alone counts. So a flagged
                // item with 500 gold is false on Apple and true elsewhere.
                var isRemoveAdItem = AppService.DistChannels == DistChannels.Apple ?
                    Convert.ToBoolean(gameController.IAPItems[i].is_removeads) && !(Convert.ToInt32(gameController.IAPItems[i].var_name.Split('_')[1]) > 0) :
                    Convert.ToBoolean(gameController.IAPItems[i].is_removeads);
                // Once the remove-ad item is owned, remove-ads items that grant no gold are
                // skipped entirely. Flagged items that also grant gold stay in the list, and the
                // next line turns their RemoveAds off.
                if (ownsRemoveAd && isRemoveAdItem && Convert.ToInt32(gameController.IAPItems[i].var_name.Split('_')[1]) <= 0)
                {
                    continue;
                }
                // RemoveAds is shown only while the player does not yet own the remove-ad item.
                var removeAds = isRemoveAdItem && !ownsRemoveAd;

                var varNames = gameController.IAPItems[i].var_name.Split('_');
                if (varNames.Length > 6 && varNames[6] == "0")
                {
                    list.Add(new ShopItemData()
                    {
                        IapKey = gameController.IAPItems[i].iap_key,
                        Price = gameController.IAPItems[i].localized_price,
                        RemoveAds = removeAds,
                        Id = Convert.ToInt32(varNames[0]),
                        Gold = Convert.ToInt32(varNames[1]),
                        BuyType = (ShopBuyType)Enum.Parse(typeof(ShopBuyType), varNames[3]),
                        Discount = Convert.ToInt32(varNames[4]),
                        RecommendType = (RecommendType)Enum.Parse(typeof(RecommendType), varNames[5]),
                        ShopShowItem = varNames[6] == "0",
                        ShopShowIndex = Convert.ToInt32(varNames[7]),
                        ShowIcon = varNames[8]
                    });
                }
            }
            // CompareTo gives the same ascending ShopShowIndex order as the comparer in
            // GetAllShopItemDatas.
            list.Sort((ShopItemData x, ShopItemData y) =>
            {
                return x.ShopShowIndex.CompareTo(y.ShopShowIndex);
            });
            return list;
        }

        private bool HasBuyRemove()
        {
            return false;
        }

        /// <summary>
        /// 获取转盘界面数据
        /// </summary>
        /// <returns></returns>
        public TurntableUIData GetTurntableUIData()
        {
            return new TurntableUIData()
            {
                TurntableItemDatas = gameController.TurntableItemDataList
            };
        }

        /// <summary>
        /// 获取自定义弹窗界面数据
        /// </summary>
        /// <returns></returns>
        public RVTipUIData GetRVTipUIData()
        {
            return new RVTipUIData()
            {
                GetRewardAdRewardCount = gameController.GetRewardAdRewardCount
            };
        }

        /// <summary>
        /// 获取特殊推荐界面数据
        /// </summary>
        /// <returns></returns>
        public SpecialOfferUIData GetSpecialOfferUIData()
        {
            SpecialOfferUIData data = new SpecialOfferUIData();
            if (IsDataDebugMode)
            {
                data.Discount = 20;
                data.Price = "$2.99";
                data.Gold = 500;
                data.IsRmAd = false;
                data.IsAppleChannel = false;
            }
            else
            {
                // When no one-time recommendation exists, data keeps its defaults: a null IapKey
                // and Price, 0 Gold and Discount, and IsAppleChannel false. Discount and gold come
                // from fields 4 and 1 of var_name.
                var varInfo = gameController.GetOnceIAPRecommend();
                if (varInfo != null)
                {
                    data.IapKey = varInfo.iap_key;
                    var vars = varInfo.var_name.Split('_');
                    data.Discount = Convert.ToInt32(vars[4]);
                    data.Price = varInfo.localized_price;
                    data.Gold = Convert.ToInt32(vars[1]);
                    data.IsRmAd = Convert.ToBoolean(varInfo.is_removeads);
                    data.IsAppleChannel = AppService.DistChannels == DistChannels.Apple;
                }
            }
            return data;
        }

        /// <summary>
        /// 获取登录FB数据
        /// </summary>
        /// <returns></returns>
        public FaceBookLoadingUIData GetFacebookLoadingUIData()
        {
            return new FaceBookLoadingUIData()
            {
                IsFacebookLoggedIn = gameController.IsFacebookLoggedIn
            };
        }

        /// <summary>
        /// 获取广告界面数据
        /// </summary>
        /// <returns></returns>
        public FreeCoinsFromShopUIData GetFreeCoinsFromShopUIData()
        {
            // The item type is always gold. The amount is whatever the controller reports for the
            // shop-end video reward.
            return new FreeCoinsFromShopUIData()
            {
                ItenType = ItemIDType.ITEM_GOLD,
                RewardNumber = gameController.GetLevelShopEndRVCoin()
            };
        }

        /// <summary>
        /// 获取转盘广告界面数据
        /// </summary>
        /// <returns></returns>
        public FreeCoinsFromTurntableUIData GetFreeCoinsFromTurntableUIData(int rewardId)
        {
            // Searches linearly for the first non-null entry whose ID equals rewardId. If none
            // matches, the returned object keeps all its defaults, including AddTimes 0.
            FreeCoinsFromTurntableUIData data = new FreeCoinsFromTurntableUIData();
            List<TurntableItemData> turntableList = gameController.TurntableItemDataList;
            for (int i = 0, len = turntableList.Count; i < len; i++)
            {
                if (turntableList[i] != null && turntableList[i].ID == rewardId)
                {
                    data.RewardId = turntableList[i].ID;
                    data.RewardNumber = turntableList[i].AwardCount;
                    data.ItenType = turntableList[i].ItemIDType;
                    data.RewardType = turntableList[i].TurntableAwardType;
                    data.IapKey = turntableList[i].ExtraInfo;
                    // For Gold-type rewards, ExtraInfo is used as an IAP key. The gold comes from
                    // that IAP's var_name and replaces AwardCount.
                    if (turntableList[i].TurntableAwardType == TurntableAwardType.Gold)
                    {
                        // If the IAP key is not in the catalog, RewardNumber keeps the entry's
                        // AwardCount and DiscountInfo stays null.
                        var varInfo = GetIAPInfo(data.IapKey);
                        if (varInfo != null)
                        {
                            var vars = varInfo.var_name.Split('_');
                            data.DiscountInfo = varInfo.localized_price;
                            data.RewardNumber = Convert.ToInt32(vars[1]);
                        }
                    }
                    data.ItemImageKey = turntableList[i].IconKey;
                    // With a reward video available, the multiplier comes from the controller for
                    // this reward id. Without one it is 1, so the multiplied total equals the base
                    // reward.
                    if (CanShowRewardVideo())
                    {
                        data.AddTimes = gameController.GetTruntableCanAddTimeItemIds(rewardId);
                    }
                    else
                    {
                        data.AddTimes = 1;
                    }
                    // For example, RewardNumber 200 with AddTimes 3 gives 600. With no video
                    // available, AddTimes is 1 and the result is 200.
                    data.GetTimesRewardNumber = data.RewardNumber * data.AddTimes;
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// 获得ItemDB
        /// </summary>
        /// <returns></returns>
        public Dictionary<ItemIDType, int> GetItemDB()
        {
            return gameController.ItemDB;
        }
        #endregion

        #region 设置接口
        /// <summary>
        /// 设置声音状态
        /// </summary>
        /// <param name="isEnable"></param>
        public void SetSoundEnable(bool isEnable)
        {
            gameController.IsSoundEnable = isEnable;
        }

        /// <summary>
        /// 设置音乐状态
        /// </summary>
        /// <param name="isEnable"></param>
        public void SetMusicEnable(bool isEnable)
        {
            gameController.IsMusicEnable = isEnable;
        }

        /// <summary>
        /// 设置通知状态
        /// </summary>
        /// <param name="isEnable"></param>
        public void SetNotificationEnable(bool isEnable)
        {
            gameController.IsNotificationEnable = isEnable;
        }
        #endregion

        #region 功能接口
        public string PrivacyPolicyWebUrl()
        {
            return gameController.PrivacyPolicyURL;
        }

        public void ContactUs()
        {
            // The flag is set before ResetBanner runs. The completion callback clears the flag and
            // calls ResetBanner again, so the banner returns only when ContactUs invokes that
            // callback.
            gameController.UIHideBanner = true;
            gameController.ResetBanner();
            gameController.ContactUs(() =>
            {
                gameController.UIHideBanner = false;
                gameController.ResetBanner();
                Debug.Log("Contact us");
            });
        }

        /// <summary>
        /// 请求充值恢复
        /// </summary>
        public void Restore(string viewFrom, Action<RestoreResult, RestoreData> Action = null)
        {
            // result starts as ERROR and is replaced by the status callback. Action then receives
            // whatever restoreData the second callback has stored by that moment. If the data
            // callback has not yet run, restoreData is still null.
            RestoreResult result = RestoreResult.ERROR;
            RestoreData restoreData = null;
            gameController.Restore(viewFrom, (s) =>
            {
                result = s;
                if (Action != null)
                {
                    Action(result, restoreData);
                }
            }, (r) =>
            {
                restoreData = r;
            });
        }

        /// <summary>
        /// 特殊推荐界面显示检测
        /// </summary>
        public bool CheckSpecialOfferShow()
        {
            LevelData levelData = gameController.GetLevel(gameController.MaxLevelId);
            Chapter chapter = gameController.GetChapter(levelData);
            // Shown only when the chapter SubjectId modulo 100000 is above 1, for example 200002
            // gives 2, and a one-time IAP recommend exists. A null level or chapter throws.
            if (chapter.ChapterInfo.SubjectId % 100000 > 1 && gameController.GetOnceIAPRecommend() != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 每日奖励显示检测
        /// </summary>
        /// <returns></returns>
        public bool CheckRewardShow()
        {
            LevelData levelData = gameController.GetLevel(gameController.MaxLevelId);
            Chapter chapter = gameController.GetChapter(levelData);
            // Applies the same chapter rule as CheckSpecialOfferShow and also requires a non-null,
            // non-empty daily reward list. GetDailyReward may be called twice in one check.
            if (chapter.ChapterInfo.SubjectId % 100000 > 1 && gameController.GetDailyReward() != null && gameController.GetDailyReward().Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 打开奖励礼包
        /// </summary>
        /// <param name="keyValuePairs"></param>
        public void OpenRewardPackage(Dictionary<ItemIDType, int> keyValuePairs, GTAGoldGetType getType)
        {
            gameController.OpenRewardPackage(keyValuePairs, getType);
        }

        /// <summary>
        /// An expression-bodied property, so the controller is queried again on every read.
        /// </summary>
        public int GetOpenBoxEndRvTimesUp => gameController.GetOpenBoxEndRvTimesUp();

        public TopTipsUI ShowTopTipsUI(Transform parentTransform)
        {
            // Creates a new instance from the prefab pool on every call. Nothing here reuses or
            // destroys an earlier one.
            var go = Instantiate(ResourceManager.PrefabPool["TopTipsUI"]);
            // Setting transform.parent keeps the world position. The local position, rotation and
            // scale are therefore reset right after parenting.
            go.transform.parent = parentTransform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // The pivot sits at the top centre. Anchors from (0,0) to (1,1) with a zero sizeDelta
            // and position make the bar stretch to fill its parent.
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMax = Vector2.one;
            go.GetComponent<RectTransform>().anchorMin = Vector2.zero;
            go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Returns null if the instantiated prefab has no TopTipsUI component.
            return go.GetComponent<TopTipsUI>();
        }
        /// <summary>
        /// 分发道具
        /// </summary>
        /// <param name="itemIDType"></param>
        /// <param name="count"></param>
        public void AddItem(ItemIDType itemIDType, int count, GTAGoldGetType gtaGoldGetType)
        {
            // A known item type goes through the controller's AddItem along with its source. An
            // unknown type is inserted straight into ItemDB with the given count, so
            // gtaGoldGetType is not passed on in that case.
            if (gameController.ItemDB.ContainsKey(itemIDType))
            {
                gameController.AddItem(itemIDType, count, gtaGoldGetType);
            }
            else
            {
                gameController.ItemDB.Add(itemIDType, count);
            }
        }

        public void AddGlod(Transform startTransform, Transform endTransform, GTAGoldGetType gtaGoldGetType, int count = 0, System.Action action = null)
        {
            // With the default count of 0, no gold is granted, but the top bar is still refreshed
            // and the coin flight still runs. FlyCoin is asked for 5 coins and is handed the
            // completion action.
            if (count > 0)
            {
                AddItem(ItemIDType.ITEM_GOLD, count, gtaGoldGetType);
            }
            if (TopTipsUI.Instance != null)
            {
                TopTipsUI.Instance.RefreshGlod();
            }
            MonoSingleton<FlyCoinController>.Instance.FlyCoin(startTransform, endTransform, 5, action);
        }

        /// <summary>
        /// 检测是否清算关卡
        /// </summary>
        /// <returns></returns>
        public bool IsClearance()
        {
            return gameController.IsClearance();
        }
        /// <summary>
        /// 获取清算关数关数
        /// </summary>
        /// <returns></returns>
        public int GetCountLevelNumber()
        {
            return gameController.GetCountLevelNumber();
        }
        /// <summary>
        /// 背单词要求的添加道具接口
        /// </summary>
        /// <param name="itemIDType"></param>
        /// <param name="count"></param>

        public void BD_AddItem(ItemIDType itemIDType, int count)
        {
            // Grants items through AddItem, tagged with the STGT_BAO_DAN_CI source.
            AddItem(itemIDType, count, GTAGoldGetType.STGT_BAO_DAN_CI);
        }
        /// <summary>
        /// 跳转到关卡
        /// </summary>
        /// <param name="levelId"></param>
        public void GotoLevel(int levelId)
        {
            // Passes the id to the controller's LevelCompleted, not EnterGamePlay, which PlayGame
            // uses.
            gameController.LevelCompleted(levelId);
        }

        /// <summary>
        /// 获取背景音乐key
        /// </summary>
        /// <returns></returns>
        public string GetBgMusicKey()
        {
            return gameController.GameBgMusic;
        }
        /// <summary>
        /// 获取通知图片
        /// </summary>
        /// <returns></returns>
        public string GetLogoKey()
        {
            return gameController.GameLogo;
        }
        /// <summary>
        /// 获取背景图片
        /// </summary>
        /// <returns></returns>
        public string GetBgKey()
        {
            return gameController.GameBgImg;
        }
        /// <summary>
        /// 获取界面类型
        /// </summary>
        /// <returns></returns>
        public GameUIType GetGameUIType()
        {
            // The controller returns the UI type as text. A non-numeric string throws
            // FormatException, and a number with no matching enum member is still cast without
            // error.
            return (GameUIType)int.Parse(gameController.GetGameUIType);
        }
        #endregion

        #region IAP
        /// <summary>
        /// 关卡完成界面  自定义弹窗界面请求插屏
        /// </summary>
        public void PlayInsertAds()
        {
            // The interstitial is shown only when the controller reports one available. Any
            // outcome other than FINISH_SUCCESS is only logged, and the caller gets no result.
            if (gameController.IsInterstitialAvailable())
            {
                gameController.ShowInterstitial((InterstitialStatus status) =>
                {
                    if (status != InterstitialStatus.FINISH_SUCCESS)
                    {
                        Debug.Log("插屏播放状态:" + status);
                    }
                });
            }
            else
            {
                Debug.Log("插屏播放状态:没有准备好");
            }
        }

        /// <summary>
        /// 关卡完成界面 普通关播广告显示
        /// </summary>
        /// <returns></returns>
        private bool NeedShowNormalLevelEndRVUI()
        {
            // Three gates apply in order: the LevelComplete video switch, reward-video
            // availability, then the controller's per-level check. Each later gate runs only if
            // the earlier ones passed. The level check uses CurrentLevelId, not the shifted
            // showLevelId.
            bool needShowRv = false;
            if (gameController.PartRVIsOpen(RVPartType.LevelComplete))
            {
                needShowRv = CanShowRewardVideo();
                if (needShowRv)
                {
                    int curLevelID = GetCurrentLevelId();
                    needShowRv = gameController.IsCanPlayLevelCompleteRewardVideo(curLevelID);
                }
            }
            return needShowRv;
        }

        /// <summary>
        /// 关卡完成界面 最后一关播广告显示
        /// </summary>
        /// <returns></returns>
        private bool NeedShowLastLevelEndRVUI()
        {
            // Uses the same three-gate order as the normal level check, but with the
            // LastLevelComplete switch and the last-level check.
            bool needShowRv = false;
            if (gameController.PartRVIsOpen(RVPartType.LastLevelComplete))
            {
                needShowRv = CanShowRewardVideo();
                if (needShowRv)
                {
                    int curLevelID = GetCurrentLevelId();
                    needShowRv = gameController.IsCanPlayLastLevelCompleteRewardVideo(curLevelID);
                }
            }
            return needShowRv;
        }

        /// <summary>
        /// 完成界面视频倍数
        /// </summary>
        /// <returns></returns>
        private int GetLevelEndRVAddTimes()
        {
            return gameController.GetLevelCompleteRVADDCoinTimes();
        }

        /// <summary>
        /// 完成界面视频数量
        /// </summary>
        /// <returns></returns>
        private int GetLevelEndRVAddNumber()
        {
            return gameController.GetLevelCompleteRVCoinNumber();
        }

        /// <summary>
        /// 商店界面视频显示
        /// </summary>
        /// <returns></returns>
        public bool NeedShowShopEndRVUI()
        {
            // Besides returning the decision, a true result schedules FreeCoinsFromShopUI to open
            // two frames later. Each true call schedules one more opening.
            bool needShowRv = false;
            if (gameController.PartRVIsOpen(RVPartType.ShopComplete))
            {
                needShowRv = CanShowRewardVideo();
            }
            if (needShowRv)
            {
                WaitShowUI("FreeCoinsFromShopUI");
            }
            return needShowRv;
        }

        /// <summary>
        /// 打开ＵＩ
        /// </summary>
        /// <param name="windowName"></param>
        private void WaitShowUI(string windowName)
        {
            // Show runs after a two-frame wait, so GetWindowData builds the window data from the
            // state at that later moment.
            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitFrameToPlay(2, () =>
            {
                Show(windowName);
            });
        }

        /// <summary>
        /// 根据 OnceIAP 获取商品信息 IAPInfoResource
        /// </summary>
        /// <param name="iapKey">iapkey</param>
        /// <returns>IAP 商品信息</returns>
        public IAPInfoResource GetIAPInfo(string iapKey)
        {
            // Returns the first catalog entry whose iap_key equals the given key, or null when
            // there is none.
            IAPInfoResource result = null;
            for (int i = 0, len = gameController.IAPItems.Count; i < len; i++)
            {
                IAPInfoResource tempInfo = gameController.IAPItems[i];
                if (tempInfo.iap_key == iapKey)
                {
                    result = tempInfo;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 转盘界面视频播放接口
        /// </summary>
        public bool NeedShowTurntableRVUI()
        {
            bool needShowRv = false;
            if (gameController.PartRVIsOpen(RVPartType.Turntable))
            {
                needShowRv = CanShowRewardVideo();
            }
            return needShowRv;
        }

        /// <summary>
        /// 是否可以有广告
        /// </summary>
        /// <returns></returns>
        private bool CanShowRewardVideo()
        {
            return gameController.IsRewardVideoAvailable();
        }

        /// <summary>
        /// 关卡结束 视频播放接口
        /// </summary>
        public void PlayLevelCompleteRewardVideo(int levelID, int maxRewardLevelID, Action<RewardVideoStatus> callback, RewardVideoViewType viewName)
        {
            // When the video finishes, the handlers added through RegisterRV run first. They get
            // the status and a fresh availability check. The per-call callback runs after them and
            // is skipped when null or when its Target is null, as with a delegate bound to a
            // static method.
            gameController.ShowLevelCompleteRewardVideo(levelID, maxRewardLevelID, (RewardVideoStatus status) =>
            {
                if (call != null)
                {
                    call(status, IsCanPlayRewardVideo());
                }
                if (callback != null && callback.Target != null)
                {
                    callback(status);
                }
            }, viewName);

        }
        /// <summary>
        /// A multicast delegate shared by both video methods. Adding the same handler twice makes
        /// it run twice per video and needs two removals. Null arguments are ignored.
        /// </summary>
        private Action<RewardVideoStatus, bool> call;
        public void RegisterRV(Action<RewardVideoStatus, bool> call)
        {
            if (call != null)
            {
                this.call += call;
            }
        }

        public void UnregisterRV(Action<RewardVideoStatus, bool> call)
        {
            if (call != null)
            {
                this.call -= call;
            }
        }

        /// <summary>
        /// 达到指定金币数量的视频播放回调,内部会检查余额数量,其余的视频接口未检查请注意
        /// </summary>
        /// <param name="callback"></param>
        public void PlayRewardVideo(Action<RewardVideoStatus> callback, RewardVideoViewType viewName)
        {
            // Uses the same dispatch order as PlayLevelCompleteRewardVideo: registered handlers
            // first, then the per-call callback if it has a non-null Target.
            gameController.ShowRewardVideo((RewardVideoStatus status) =>
            {
                if (call != null)
                {
                    call(status, IsCanPlayRewardVideo());
                }
                if (callback != null && callback.Target != null)
                {
                    callback(status);
                }
            }, viewName);
        }
        public bool IsCanPlayRewardVideo()
        {
            return CanShowRewardVideo();
        }

        /// <summary>
        /// 发动奖励内容
        /// </summary>
        /// <param name="rewardInfo"></param>
        public void SendRewardVideoReward(Dictionary<ItemIDType, int> rewardInfo)
        {
            // For each entry, the item is first added with the STGT_RV source and then passed to
            // UseItem for the same key, in that order.
            var enumertor = rewardInfo.GetEnumerator();
            while (enumertor.MoveNext())
            {
                gameController.AddItem(enumertor.Current.Key, enumertor.Current.Value, GTAGoldGetType.STGT_RV);
                gameController.UseItem(enumertor.Current.Key);
            }
        }

        /// <summary>
        /// 购买回调
        /// </summary>
        /// <param name="iapKey"></param>
        /// <param name="resultCallback"></param>
        public void RVPurchase(string iapKey, Action<bool> resultCallback)
        {
            // Passes the purchase result to resultCallback as a bool, provided the callback is
            // non-null with a non-null Target. The key argument of the controller callback is not
            // used.
            gameController.Purchase(iapKey, (result, key) =>
            {
                if (result)
                {
                    if (resultCallback != null && resultCallback.Target != null)
                    {
                        resultCallback(true);
                    }
                }
                else
                {
                    if (resultCallback != null && resultCallback.Target != null)
                    {
                        resultCallback(false);
                    }
                }
            });
        }

        /// <summary>
        /// 是否可以显示转盘
        /// </summary>
        /// <returns></returns>
        public bool IsCanShowTurntable()
        {
            return gameController.IsCanShowTurntable();
        }
        
        public bool IsHasComlete()
        {
            // Builds a complete WindowData, including a new LevelCompleteUIData, only to look it
            // up. It returns true when HiUIManager returns a window for it.
            return MonoSingleton<HiUIManager>.Instance.GetWindow(GetWindowData("LevelCompleteUI"))!=null;
        }

        /// <summary>
        /// 显示广告奖励转盘有广告时调用 
        /// </summary>
        public void AddShowTurntableCount()
        {
            gameController.AddShowTurntableCount();
        }

        /// <summary>
        /// 检查FB是否连接
        /// </summary>
        /// <returns></returns>
        public bool IsConnectFB()
        {
            return gameController.IsFacebookLoggedIn;
        }

        /// <summary>
        /// 连接FaceBook
        /// </summary>
        public void ConnectFB(Action successAction = null, Action failAction = null)
        {
            Debug.Log("Connect FB");
            // When already logged in, no login is attempted and failAction runs at once.
            if (!gameController.IsFacebookLoggedIn)
            {
                gameController.FacebookLogIn(new FacebookDelegate<ILoginResult>((e) =>
                {
                    Debug.Log(e.ToString());
                    // After every login attempt, whether it succeeded or not, StartUI is refreshed
                    // with newly built data so its Facebook state matches the controller.
                    WindowData windowData = MonoSingleton<GameViewController>.Instance.GetWindowData("StartUI");
                    MonoSingleton<HiUIManager>.Instance.Refresh(windowData);
                    if (gameController.IsFacebookLoggedIn)
                    {
                        Dictionary<ItemIDType, int> packReward = gameController.GetFacebookLoginReward();
                        if (successAction != null)
                        {
                            successAction();
                            // The "HasGetConnectReward" preference is written as 1 only when a
                            // successAction was supplied, and only after that action has run.
                            PlayerPrefs.SetInt("HasGetConnectReward", Convert.ToInt32(true));
                        }
                    }
                    else
                    {
                        if (failAction != null)
                        {
                            failAction();
                        }
                    }
                }));
            }
            else
            {
                Debug.Log("FB Connected");
                if (failAction != null)
                {
                    failAction();
                }
            }
        }

        /// <summary>
        /// 登出FaceBook
        /// </summary>
        /// <param name="action"></param>
        public void LogOutFB(Action action = null)
        {
            // When not logged in, nothing is called, so action never runs.
            if (gameController.IsFacebookLoggedIn)
            {
                gameController.FacebookLogOut(() =>
                {
                    if (action != null)
                    {
                        action();
                    }
                });
            }
        }

        /// <summary>
        /// 检查是否领取过FaceBook奖励
        /// </summary>
        /// <returns></returns>
        public bool HasGetConnectReward()
        {
            // GetInt defaults to 0, so this stays false until ConnectFB's success path has stored
            // 1.
            return Convert.ToBoolean(PlayerPrefs.GetInt("HasGetConnectReward"));
        }

        public Dictionary<ItemIDType, int> GetLoginFacebookReward()
        {
            return gameController.GetFacebookLoginReward();
        }

        /// <summary>
        /// FaceBook是否队形工作状态
        /// </summary>
        /// <returns></returns>
        public bool FacebookIsBusing()
        {
            return gameController.FacebookIsBusing();
        }

        /// <summary>
        /// 是否有可用广告
        /// </summary>
        public bool IsHiCPAdReady
        {
            get
            {
                return gameController.IsHiCPAdReady;
            }
        }
        /// <summary>
        /// 更新 HiCPAD
        /// </summary>
        public void UpdateHiCPAd()
        {
            gameController.UpdateHiCPAd();
        }
        /// <summary>
        /// 获取广告 Sprite
        /// </summary>
        /// <param name="count">数量</param>
        /// <returns></returns>
        public List<GameObject> GetHiCPAdUnits(int count = 0)
        {
            // count defaults to 0 and is passed to the controller unchanged.
            return gameController.GetHiCPAdUnits(count);
        }

        /// <summary>
        /// 按照名字显示ＵＩ
        /// </summary>
        /// <param name="uiName"></param>
        public void Show(string uiName)
        {
            // An unknown or unsupported name yields a null WindowData, and the call does nothing.
            WindowData windowData = GetWindowData(uiName);
            if (windowData != null)
            {
                MonoSingleton<HiUIManager>.Instance.Show(windowData);
            }
        }

        /// <summary>
        /// 按照名字显示带数据的ＵＩ
        /// </summary>
        /// <param name="uiName"></param>
        /// <param name="uiData"></param>
        public void Show(string uiName, IUIData uiData)
        {
            // GetWindowData still builds its own data first. The supplied uiData then replaces it
            // before the window is shown.
            WindowData windowData = GetWindowData(uiName);
            if (windowData != null)
            {
                windowData.UIData = uiData;
                MonoSingleton<HiUIManager>.Instance.Show(windowData);
            }
        }

        /// <summary>
        /// 按照名字刷新ＵＩ
        /// </summary>
        /// <param name="uiName"></param>
        public void Refresh(string uiName)
        {
            // Refreshes with a WindowData whose data was built just now, so the window receives
            // the current controller state.
            WindowData windowData = GetWindowData(uiName);
            if (windowData != null)
            {
                MonoSingleton<HiUIManager>.Instance.Refresh(windowData);
            }
        }

        /// <summary>
        /// 添加关闭
        /// </summary>
        /// <param name="uiName"></param>
        public void Close(string uiName)
        {
            WindowData windowData = GetWindowData(uiName);
            if (windowData != null)
            {
                MonoSingleton<HiUIManager>.Instance.Close(windowData);
            }
        }

        public WindowData GetWindowData(string uiName)
        {
            WindowData windowData = null;
            // Every call creates a new WindowData, and most cases also run the matching data
            // getter. Even a plain lookup therefore pays for building the data.
            switch (uiName)
            {
                case "StartUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/StartUI/StartUI",
                        UIType = UIType.View,
                        UIData = GetStartUIData()
                    };
                    break;
                case "ShopUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/ShopUI/ShopUI",
                        UIType = UIType.Window,
                        UIData = GetShopUIData()
                    };
                    break;
                case "SettingsUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/SettingsUI/SettingsUI",
                        UIType = UIType.Window,
                        UIData = GetSettingsUIData()
                    };
                    break;
                case "LevelCompleteUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
                        UIType = UIType.Window,
                        UIData = GetLevelCompleteUIData()
                    };
                    break;
                case "LevelCompleteUIJigsaw":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/LevelCompleteUIJigsaw/LevelCompleteUIJigsaw",
                        UIType = UIType.Window,
                        UIData = GetLevelCompleteUIData()
                    };
                    break;
                case "PackUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/PackUI/PackUI",
                        UIType = UIType.View,
                        UIData = GetPackUIData()
                    };
                    break;
                // DailyRewardGetUI is given a path and type but no UIData.
                case "DailyRewardGetUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/DailyRewardGetUI/DailyRewardGetUI",
                        UIType = UIType.Window,
                    };
                    break;
                case "RateUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/RateUI/RateUI",
                        UIType = UIType.Tips,
                        UIData = GetRateUIData()
                    };
                    break;
                case "DailyRewardSelectUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/DailyRewardSelectUI/DailyRewardSelectUI",
                        UIType = UIType.Window,
                        UIData = GetDailyRewardSelectUIData()
                    };
                    break;
                case "SpecialOfferUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/SpecialOfferUI/SpecialOfferUI",
                        UIType = UIType.Window,
                        UIData = GetSpecialOfferUIData()
                    };
                    break;
                case "WaitUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/WaitUI/WaitUI",
                        UIType = UIType.Tips
                    };
                    break;
                // BackDoorUI and LuckUI leave windowData null, so Show, Refresh and Close ignore
                // them.
                case "BackDoorUI":
                    break;
                case "LuckUI":
                    {
                        break;
                    }
                case "ComingSoonUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/ComingSoonUI/ComingSoonUI",
                        UIType = UIType.Tips,

                    };
                    break;
                case "UIWebView":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/GameLoad/UIWebView",
                        UIType = UIType.Tips,

                    };
                    break;
                case "OprStrpoUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/OprStrpoUI/OprStrpoUI",
                        UIType = UIType.Window,

                    };
                    break;
                case "FaceBookLoadingUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/FaceBookLoadingUI/FaceBookLoadingUI",
                        UIType = UIType.Tips,
                        UIData = GetFacebookLoadingUIData()
                    };
                    break;
                case "FreeCoinsFromShopUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/FreeCoinsUI/FreeCoinsFromShopUI",
                        UIType = UIType.Window,
                        UIData = GetFreeCoinsFromShopUIData()
                    };
                    break;
                // Created with empty data. The two-argument Show can supply data built by
                // GetFreeCoinsFromTurntableUIData.
                case "FreeCoinsFromTurntableUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/FreeCoinsUI/FreeCoinsFromTurntableUI",
                        UIType = UIType.Window,
                        UIData = new FreeCoinsFromTurntableUIData()
                    };
                    break;
                case "TurntableUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/TurntableUI/TurntableUI",
                        UIType = UIType.Window,
                        UIData = GetTurntableUIData()
                    };
                    break;
                case "RVTipUI":
                    windowData = new WindowData()
                    {
                        Path = "UIPrefabs/RVTipUI/RVTipUI",
                        UIType = UIType.Window,
                        UIData = GetRVTipUIData()
                    };
                    break;
                default:
                    break;
            }
            // Null for any name not handled above.
            return windowData;
        }
        #endregion
        #endregion

        #region 通用关卡数据
        /// <summary>
        /// Reads and writes pass through to the controller. GetLevelCompleteUIData compares against
        /// this value to decide whether to fill reward fields.
        /// </summary>
        public int MaxRewardLevelId
        {
            get
            {
                return gameController.MaxRewardLevelId;
            }
            set
            {
                gameController.MaxRewardLevelId = value;
            }
        }
        /// <summary>
        /// 关卡集合
        /// </summary>
        public List<LevelData> LevelList
        {
            get
            {
                return gameController.LevelList;
            }
        }

        /// <summary>
        /// 章节集合
        /// </summary>
        public List<Chapter> ChapterList
        {
            get
            {
                return gameController.ChapterList;
            }
        }

        /// <summary>
        /// 小包集合
        /// </summary>
        public List<Pack> PackList
        {
            get
            {
                return gameController.PackList;
            }
        }

        public LevelData GetLevel(int levelId)
        {
            return gameController.GetLevel(levelId);
        }
        /// <summary>
        /// 获取当前章节
        /// </summary>
        /// <returns></returns>
        public Chapter GetChapter(int levelId)
        {
            // Returns null when the level id is unknown; otherwise the controller resolves the
            // chapter from the level.
            var level = GetLevel(levelId);
            if (level != null)
            {
                return gameController.GetChapter(level);
            }
            return null;
        }

        /// <summary>
        /// 获取当前小包
        /// </summary>
        /// <returns></returns>
        public Pack GetPack(int levelId)
        {
            // Resolves level, then chapter, then pack, and returns null as soon as any of the
            // first two is missing.
            var level = GetLevel(levelId);
            if (level != null)
            {
                Chapter chapter = gameController.GetChapter(level);
                if (chapter != null)
                {
                    return gameController.GetPack(chapter);
                }
            }
            return null;
        }
        public bool SpecialRecommonUIHasOpen
        {
            get
            {
                return gameController.SpecialRecommonUIHasOpen;
            }
            set
            {
                gameController.SpecialRecommonUIHasOpen = value;
            }
        }

        /// <summary>
        /// 获取当前ID
        /// </summary>
        /// <returns></returns>
        public int GetCurrentLevelId()
        {
            return gameController.CurrentLevelId;
        }

        /// <summary>
        /// MaxLevelId feeds the start, pack and offer checks, while CurrentLevelId feeds the
        /// level-complete data and video gates.
        /// </summary>
        public int GetMaxLevelId()
        {
            return gameController.MaxLevelId;
        }

        /// <summary>
        /// 跳转到评分页面
        /// </summary>
        public void GotoRate()
        {
            gameController.GotoRate();
        }
        /// <summary>
        /// 购买商品
        /// </summary>
        /// <param name="iapKey"></param>
        public void Purchase(string iapKey, Transform startTransform, Action successAction = null, Action failAction = null)
        {
            // Purchase success does something only when successAction is given. The bought key is
            // looked up in GetAllShopItemDatas. A gold item refreshes the top bar and flies 5
            // coins, with successAction passed to FlyCoin. Any other item runs successAction at
            // once. On failure, only failAction runs.
            gameController.Purchase(iapKey, (result, key) =>
            {
                if (result)
                {
                    if (successAction != null)
                    {
                        var data = GetAllShopItemDatas().Find(t => t.IapKey == iapKey);
                        if (data != null && data.Gold > 0)
                        {
                            TopTipsUI.Instance.RefreshGlod();
                            MonoSingleton<FlyCoinController>.Instance.FlyCoin(startTransform, TopTipsUI.Instance.GoldTransform, 5, successAction);
                        }
                        else
                        {
                            successAction();
                        }
                    }
                }
                else
                {
                    if (failAction != null)
                    {
                        failAction();
                    }
                }
            });
        }

        /// <summary>
        /// 游玩指定关卡
        /// </summary>
        /// <param name="levelId"></param>
        public void PlayGame(int levelId)
        {
            gameController.EnterGamePlay(levelId);
        }
        /// <summary>
        /// 通知退出游戏
        /// </summary>
        public void ExitGamePlay()
        {
            gameController.ExitGamePlay();
        }
        #endregion

        #region 工具
        public GameObject CreateEffectObject(Transform parent, string name)
        {
            // Transform.Find with a plain name checks direct children only. An existing child with
            // that name is returned as is, so repeated calls do not stack copies.
            var oldEffect = parent.Find(name);
            if (oldEffect == null)
            {
                // The pool lookup runs twice, once to test for null and once to fetch the object.
                // A null result from GetObj is returned as null.
                if (ResourceManager.EffectPool(name) != null)
                {
                    GameObject temp = GameObjectPoolManager.GetObj(ResourceManager.EffectPool(name));
                    if (temp != null)
                    {
                        // The name is set to the key so the Find at the top of this method detects
                        // the object next time.
                        temp.name = name;
                        // SetParent keeps world position by default, so the local position and
                        // scale are then reset. SetAsFirstSibling puts the effect before its
                        // siblings, which uGUI draws first.
                        temp.transform.SetParent(parent);
                        temp.transform.SetAsFirstSibling();
                        temp.transform.localPosition = Vector3.zero;
                        temp.transform.localScale = Vector3.one;
                    }
                    return temp;
                }
                else
                {
                    Debug.Log("EffectPool not contion " + name + "key");
                    return null;
                }
            }
            else
            {
                return oldEffect.gameObject;
            }
        }

        /// <summary>
        /// 设置安全区域
        /// </summary>
        /// <param name="Objs">运用到的UI</param>
        public void UISafeArea(params Transform[] Objs)
        {
            // The default offset is the safe-area bottom inset scaled by screenAdaptValue. A yMin
            // of 68 on a 2668-pixel-high screen gives 0.5 * 68 = 34. When a bottom banner is
            // shown, the unscaled 68 is used instead, while a top banner or no banner keeps the
            // scaled value.
            var safeAreaOffset = screenAdaptValue * Screen.safeArea.yMin;
            if (gameController.IsBannerShow)
            {
                switch (gameController.BannerType)
                {
                    case SelbeRix.Ads.BannerPosition.TOP:
                        break;
                    case SelbeRix.Ads.BannerPosition.BOTTOM:
                        safeAreaOffset = Screen.safeArea.yMin;
                        break;
                    default:
                        break;
                }
            }
            for (int i = 0; i < Objs.Length; i++)
            {
                // The offset is subtracted from each local position, moving the object down. The
                // shift is relative, so calling again on the same transforms moves them further.
                Objs[i].localPosition -= new Vector3(0, safeAreaOffset, 0);
            }
        }
        #endregion
    }
}
