/*
 * Plain data holders passed to reward windows through IUIData. They hold no logic, and
 * DailyRewardList stays null until the caller assigns it.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class AwardUIData : IUIData
    {
        public string Luck;
        public string AwardState;
        public bool Okay;
    }
    public class DailyRewardGetUIData : IUIData
    {
        public int RewardNum;
    }
    public class DailyRewardSelectUIData : IUIData
    {
        public List<Dictionary<ItemIDType, int>> DailyRewardList; 
        public int OneRewardNum;
        public int TwoRewardNum;
        public int ThreeRewardNum;
    }
}
