/*
 * Data for a turntable reward window. Item type defaults to gold coins, the three counts to 1, and
 * the image key, IAP key and discount text to empty strings.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Data;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class FreeCoinsFromTurntableUIData : IUIData
    {
        public int RewardId;
        public TurntableAwardType RewardType;
        public ItemIDType ItenType = ItemIDType.GoldCoin;
        public string ItemImageKey = string.Empty;
        public int RewardNumber = 1;
        public int GetTimesRewardNumber = 1;
        public int AddTimes = 1; // 默认是1
        public string IapKey = string.Empty;
        public string DiscountInfo = string.Empty;

    }
}
