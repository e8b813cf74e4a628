/*
 * Holds the level id and gold reward for the rating window.
 */
using BrivaRix.Common.Enum;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class RateUIData : IUIData
    {
        public int LevelId;
        public int RewardGoldNum;
    }
}
