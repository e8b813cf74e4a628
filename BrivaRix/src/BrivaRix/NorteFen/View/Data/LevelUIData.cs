/*
 * Defines the coin count for the level window plus pack and level entries. A PackItemData owns its
 * LevelItemData list, which starts empty rather than null so callers can add to it directly. Star
 * counts are stored as given, with no check that the current count stays within the total.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Data;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class LevelUIData : IUIData
    {
        public int GoldCoinNum;
    }

    public class PackItemData
    {
        public int Id
        {
            get; set;
        }
        public int TotalStarCount
        {
            get; set;
        }

        public int CurrentStarCount
        {
            get; set;
        }

        public PackAndLevelState State;

        public List<LevelItemData> LevelDatas = new List<LevelItemData>();
    }

    public class LevelItemData
    {
        public int Id
        {
            get; set;
        }
        public PackAndLevelState State;
    }
}
