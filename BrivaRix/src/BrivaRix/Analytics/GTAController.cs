using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using SelbeRix.Analytics;
using SelbeRix.Common;

namespace BrivaRix.Analytics
{
    /// <summary>
    /// Game analytics: turns the game's events into calls of the analytics service. Init must run
    /// before any event.
    /// </summary>
    public static class GTAController
    {
        private static ITrackService trackService;

        /// <summary>
        /// The game has no device or progress data object for the service, so both are left null.
        /// </summary>
        public static void Init(IGameController gameController)
        {
            trackService = new TrackService();
            trackService.Init(null, null);
            trackService.Enabled = true;
        }

        public static void GTAStartTutorial()
        {
            trackService.LogStartTutorial();
        }

        public static void GTACompleteTutorial()
        {
            trackService.LogCompleteTutorial();
        }

        public static void GTACompletedRegistration()
        {
            trackService.LogCompletedRegistration();
        }

        /// <summary>
        /// coin is the player's coin count as text; the begin type is sent as its number.
        /// </summary>
        public static void GTALevelEnterEvent(LevelBeginType beginType, int levelId, string coin, int maxLevelId)
        {
            trackService.LogLevelBegin(new Dictionary<ParamKey, string>
            {
                { ParamKey.levelId, levelId.ToString() },
                { ParamKey.beginType, ((int)beginType).ToString() },
                { ParamKey.coin, coin },
                { ParamKey.maxLevelId, maxLevelId.ToString() }
            });
        }

        /// <summary>
        /// duration is the seconds spent in the level, as text.
        /// </summary>
        public static void GTALevelOutEvent(LevelEndType endType, string duration)
        {
            trackService.LogLevelEnd((int)endType, new Dictionary<ParamKey, string> { { ParamKey.duration, duration } });
        }

        public static void GTAGetGoldEvent(string itemId, int count, GTAGoldGetType goldFrom)
        {
            trackService.LogItemGot(itemId, count, (int)goldFrom);
        }

        public static void GTAUsedItemEvent(string itemId, int usedCount, int leftCount, string usedTag, string gameStatus)
        {
            trackService.LogItemUsed(itemId, usedCount, leftCount, usedTag, gameStatus);
        }

        public static void GTACloseNotificationEvent()
        {
            trackService.LogEvent("CloseNotification", new Dictionary<ParamKey, string>());
        }

        public static void GTAOpenAppOpenByNotificationEvent(string notifyId, string notifySource)
        {
            trackService.LogEvent("OpenAppByNotification", new Dictionary<ParamKey, string>
            {
                { ParamKey.notifyId, notifyId },
                { ParamKey.source, notifySource }
            });
        }
    }
}
