// Stand-in for the maker's analytics backend: every event is kept in a list and written to the log.
using System.Collections.Generic;
using System.Linq;
using SelbeRix.Common;
using UnityEngine;

namespace SelbeRix.Analytics
{
    public class TrackService : ITrackService
    {
        /// <summary>Every event logged since the last TrackService was made, as "Name arg1 arg2 …".</summary>
        public static readonly List<string> Events = new List<string>();

        public TrackService()
        {
            Events.Clear();
        }

        public bool Enabled { get; set; } = true;
        public bool PostEnabled { get; set; } = true;

        private static void Record(string name, params object[] args)
        {
            string line = string.Join(" ", new[] { name }.Concat(args.Select(Format)));
            Events.Add(line);
            Debug.Log("track: " + line);
        }

        private static string Format(object arg)
        {
            if (arg is IDictionary<ParamKey, string> map)
            {
                return "{" + string.Join(",", map.Select(p => p.Key + "=" + p.Value)) + "}";
            }
            return arg == null ? "-" : arg.ToString();
        }

        public void Init(IDeviceService deviceService, IGameTrackData gameTrackData) => Record("Init");
        public void LogLevelBegin(IDictionary<ParamKey, string> eventParams) => Record("LogLevelBegin", eventParams);
        public void LogLevelEnd(int passStatus, IDictionary<ParamKey, string> otherParams = null) => Record("LogLevelEnd", passStatus, otherParams);
        public void LogStageBegin(string stageId, IDictionary<ParamKey, string> otherParams = null) => Record("LogStageBegin", stageId, otherParams);
        public void LogStageEnd(string stageId, IDictionary<ParamKey, string> otherParams = null) => Record("LogStageEnd", stageId, otherParams);
        public void LogStageUnlock(string stageId, IDictionary<ParamKey, string> otherParams = null) => Record("LogStageUnlock", stageId, otherParams);
        public void LogToggleEvent(string tag, bool isOn) => Record("LogToggleEvent", tag, isOn);
        public void LogStartButtonClick(string btnName) => Record("LogStartButtonClick", btnName);
        public void LogScreenEnter(string sceneName) => Record("LogScreenEnter", sceneName);
        public void LogPopupViewEvent(ViewEventType type, string viewName) => Record("LogPopupViewEvent", type, viewName);
        public void LogButtonClick(string buttonName, string viewName) => Record("LogButtonClick", buttonName, viewName);
        public void LogTutorialShow(string type, string fromBtnName) => Record("LogTutorialShow", type, fromBtnName);
        public void LogSupportViewEvent(ViewEventType type) => Record("LogSupportViewEvent", type);
        public void LogFbFunc(FacebookFunc func, IDictionary<ParamKey, string> otherParams) => Record("LogFbFunc", func, otherParams);
        public void LogFbFrendsFetched(int friendsNum) => Record("LogFbFrendsFetched", friendsNum);
        public void LogFbConnectBegin(string tag = "") => Record("LogFbConnectBegin", tag);
        public void LogFbConnectResult(int success, string fbId = "") => Record("LogFbConnectResult", success, fbId);
        public void LogFbDisconnect() => Record("LogFbDisconnect");
        public void LogShare(string shareType, string shareContent, string otherData) => Record("LogShare", shareType, shareContent, otherData);
        public void LogItemGot(string itemId, int itemGotCount = 1, int itemSource = 3) => Record("LogItemGot", itemId, itemGotCount, itemSource);
        public void LogItemUsed(string itemId, int itemUsedCount, int itemLeft, string usedTag = "", string gameStatus = "") => Record("LogItemUsed", itemId, itemUsedCount, itemLeft, usedTag, gameStatus);
        public void LogSyncBegin(SyncOperation operation, string dataTag, string data = null) => Record("LogSyncBegin", operation, dataTag, data);
        public void LogSyncEnd(SyncOperation operation, string dataTag, string data, int success, string localData = null, int localOverrided = 0) => Record("LogSyncEnd", operation, dataTag, data, success, localData, localOverrided);
        public void LogTestDevice() => Record("LogTestDevice");
        public void LogCacheOverflow(int overflowCount) => Record("LogCacheOverflow", overflowCount);
        public void LogEvent(string eventName, IDictionary<ParamKey, string> eventParams) => Record("LogEvent", eventName, eventParams);
        public void LogAdjust(string eventFrom, string adid = "", string networkAndCreative = "", string adgroup = "", string campaign = "",
            string clickLabel = "", string trackerName = "", string trackerToken = "") => Record("LogAdjust", eventFrom, adid, networkAndCreative, adgroup, campaign, clickLabel, trackerName, trackerToken);
        public void LogEngagedLd0() => Record("LogEngagedLd0");
        public void LogEngagedTh24() => Record("LogEngagedTh24");
        public void LogCompletedRegistration() => Record("LogCompletedRegistration");
        public void LogFirstPlayGame() => Record("LogFirstPlayGame");
        public void LogPlayGame() => Record("LogPlayGame");
        public void LogStartTutorial() => Record("LogStartTutorial");
        public void LogCompleteTutorial() => Record("LogCompleteTutorial");
        public void LogRated() => Record("LogRated");
        public string GetTrackCodeForShare() => "share";
        public string GetTrackCodeForSupport() => "support";
        public void LogGDPRPageShow(int showTimes) => Record("LogGDPRPageShow", showTimes);
        public void LogGDPRPageAnswer(int showTimes, bool isAccept) => Record("LogGDPRPageAnswer", showTimes, isAccept);
        public void LogPrvUserPrivacySet(PrivacyState privacyState, int privacyLevel, int forceAgree) => Record("LogPrvUserPrivacySet", privacyState, privacyLevel, forceAgree);
        public void LogAdjustResponseDelegate() => Record("LogAdjustResponseDelegate");
        public void LogAdjustForgetMe() => Record("LogAdjustForgetMe");
    }
}
