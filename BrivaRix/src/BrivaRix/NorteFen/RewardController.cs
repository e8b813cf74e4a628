/*
 * Hands out a daily gold reward and keeps a stored level id that only rises, both in PlayerPrefs.
 * GetDailyReward only offers packages. The 24-hour wait restarts when OpenRewardPackage stores the
 * current UTC time, so until a package is opened, each call builds new random packages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.MiniGame;
using UnityEngine;

namespace BrivaRix.NorteFen {
    internal sealed class RewardController {
        private IGameController gameController;

        //每日奖励个数
        private int REWARD_PACKAGE_COUNT = 3;
        private string lastDailyRewardDay = string.Empty;

        internal void Init(IGameController gameController) {
            this.gameController = gameController;
            // GetString returns an empty string when the key is missing, which GetDailyReward
            // reads as no reward ever opened.
            lastDailyRewardDay = PlayerPrefs.GetString("DailyLastDT");
        }

        internal int MaxRewardLevelId {
            get {
                return PlayerPrefs.GetInt("HaveRewardLevelId", 0);
            }
            set {
                // Lower or equal values are ignored, so the stored id only rises.
                if (value > PlayerPrefs.GetInt("HaveRewardLevelId")) {
                    PlayerPrefs.SetInt("HaveRewardLevelId", value);
                }
            }
        }

        internal List<Dictionary<ItemIDType, int>> GetDailyReward() {
            // A reward is due when none was ever taken, the stored time cannot be read in the
            // culture-independent form, or at least 24 hours have passed since the last, measured
            // in UTC; null means not yet.
            DateTime lastDay;
            if (lastDailyRewardDay == string.Empty || !DateTime.TryParse(lastDailyRewardDay, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDay) || DateTime.Compare(lastDay, DateTime.UtcNow.AddDays(-1)) <= 0) {
                List<Dictionary<ItemIDType, int>> dailyReward = new List<Dictionary<ItemIDType, int>>();

                // Each of the three packages holds only gold, each amount rolled separately.
                for (int i = 0; i < REWARD_PACKAGE_COUNT; i++) {
                    Dictionary<ItemIDType, int> oneRewardPackage = new Dictionary<ItemIDType, int>();
                    oneRewardPackage.Add(ItemIDType.Gold, GetRandomReward());
                    dailyReward.Add(oneRewardPackage);
                }
                return dailyReward;
            } else {
                return null;
            }
        }

        internal void OpenRewardPackage(Dictionary<ItemIDType, int> dailyPackage, GTAGoldGetType getType) {
            // The time is saved before items are added, so an empty or null package still restarts
            // the 24 hours.
            lastDailyRewardDay = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString("DailyLastDT", lastDailyRewardDay);
            if (dailyPackage != null && dailyPackage.Count > 0) {
                foreach (var item in dailyPackage) {
                    gameController.AddItem(item.Key, item.Value, getType);
                }
            }
        }

        private int GetRandomReward() {
            int rand = 0;
            if (gameController.ItemDB[ItemIDType.Gold] > 100) {
                // The int overload of Random.Range excludes its top, so above 100 gold a package
                // holds 35, 40 or 45, and otherwise 25 or 30.
                rand = UnityEngine.Random.Range(7, 10) * 5;
            } else {
                rand = UnityEngine.Random.Range(5, 7) * 5;
            }
            return rand;
        }
    }
}
