/*
 * Feeds the start window with currency totals, an item list, the current level, the Facebook
 * connect reward, and the login and daily-award flags. All members are plain auto-properties, and
 * Items is null until assigned.
 */
using BrivaRix.Common.Enum;
using System.Collections.Generic;


namespace BrivaRix.NorteFen.View.Data
{
    public class StartUIData : IUIData
    {
        public int Gold
        {
            get; set;
        }

        public int Diamond
        {
            get; set;
        }

        public List<ItemIDType> Items
        {
            get; set;
        }

        public int CurrentLevelId
        {
            get; set;
        }

        public int FBConnectReward
        {
            get; set;
        }

        public bool IsFBLogin
        {
            get; set;
        }
        public bool IsGetDailyAward
        {
            get; set;
        }
    }
}
