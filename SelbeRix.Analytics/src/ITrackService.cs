using System.Collections.Generic;
using SelbeRix.Common;

namespace SelbeRix.Analytics
{
	/// <summary>
	/// Values start at 1, so a default-initialized LevelBeginType (0) matches no named member and
	/// can be told apart from a real begin.
	/// </summary>
	public enum LevelBeginType
	{
			start = 1,
			restart	= 2,
			mContinue = 3,
			Rechallenge = 4,
			RechallengeFail = 5,
			TransitionFail = 6
	}
	
	/// <summary>
	/// Also starts at 1; 0 is left as "not set". Changing a number changes what the stored or sent
	/// events mean, so keep existing values fixed.
	/// </summary>
	public enum LevelEndType
	{
			pass = 1,
			restart	= 2,
			homePlay = 3,
			homeFail = 4,
			complete = 5
	}
	
	/// <summary>
	/// The numbers are event codes, so new kinds should take a fresh number rather than reuse one.
	/// </summary>
	public enum LevelShuffleType
	{
			coinActive = 1,
			rewardAdActive = 2,
			coinPossive = 3,
			rewardAdPossive = 4,
			freeActive = 5,
			blockAuto = 6
	}
	
	/// <summary>
	/// 数据采集接口
	/// </summary>
	public interface ITrackService
	{
		/// <summary>
		/// Call this before any Log method, since the other members take no device or game data of
		/// their own.
		/// </summary>
		void Init (IDeviceService deviceService, IGameTrackData gameTrackData);

		/// <summary>
		/// Enabled and PostEnabled are separate switches, so recording and posting can be turned
		/// off one at a time.
		/// </summary>
		bool Enabled { get; set; }
		bool PostEnabled { get; set; }

		//关卡识别部分：
		
		/// <summary>
		/// 关卡识别集合，主要是关卡事件（LevelTrackData）
		/// </summary>
		void LogLevelBegin(IDictionary<ParamKey, string> eventParams);

		/// <summary>
		/// passStatus is a plain int, not LevelEndType, so any int compiles here; pass the enum
		/// values cast to int to keep reports consistent.
		/// </summary>
		void LogLevelEnd(int passStatus, IDictionary<ParamKey, string> otherParams = null);

		/// <summary>
		/// 各种数据点击识别
		/// </summary>
		//////////////////////////////蛋疼的小接口开始///////////////////////////
		void LogStageBegin(string stageId, IDictionary<ParamKey, string> otherParams = null);

		/// <summary>
		/// Use the same stageId passed to LogStageBegin so a begin and its end can be paired.
		/// </summary>
		void LogStageEnd(string stageId, IDictionary<ParamKey, string> otherParams = null);

		void LogStageUnlock(string stageId, IDictionary<ParamKey, string> otherParams = null);

		void LogToggleEvent(string tag, bool isOn);

		///<summary>
		///主界面开始按钮点击
		/// <param name="btnName">按钮名称</param>
		///</summary>
		void LogStartButtonClick(string btnName);

		///<summary>
		/// 场景进入
		/// <param name="sceneName">场景名称</param>
		///</summary>
		void LogScreenEnter(string sceneName);
	
		///<summary>
		///弹框统计（弹出、关闭）
		/// <param name="type">弹框类型（显示、关闭 ）</param>
		/// <param name="viewName">界面名称</param>
		/// * 注意白名单过滤
		///</summary>
		void LogPopupViewEvent(ViewEventType type, string viewName);

		///<summary>
		///界面按钮点击
		/// <param name="buttonName">按钮名称</param>
		/// <param name="viewName">界面英文名</param>
		/// * 注意白名单过滤
		///</summary>
		void LogButtonClick(string buttonName, string viewName);

		//////////////////////////////蛋疼的小接口结束///////////////////////////
		/// <summary>
		/// 指导说明界面统计接口
		/// </summary>
		void LogTutorialShow(string type, string fromBtnName);

		/// <summary>
		/// Takes only the event type; no view name is passed, unlike LogPopupViewEvent.
		/// </summary>
		void LogSupportViewEvent(ViewEventType type);

		//FB识别部分：

		///<summary>
		/// FB界面按钮点击
		/// <param name="func">FB按钮类型</param>
		/// <param name="otherParams">额外参数</param>
		///</summary>
		void LogFbFunc(FacebookFunc func, IDictionary<ParamKey, string> otherParams);

		///<summary>
		/// 获取玩家好友数量及情况
		/// <param name="friendsNum">好友数量</param>
		/// * 主要是TotalFriendCount
		///</summary>
		void LogFbFrendsFetched(int friendsNum);

		///<summary>
		/// FB连接开始（FB连接发出）
		/// <param name="tag">初始化或者登录标识符</param>
		/// * 默认为login(登录)，切换账号时传入"switch"
		///</summary>
		void LogFbConnectBegin(string tag = "");

		///<summary>
		/// FB相关返回结果（FB连接结果与FB断开连接的结果）
		/// <param name="success">返回接口结果</param>
		/// <param name="fbId">FB账号ID</param>
		/// <remarks>-1：接口调用失败, -2：FBId返回为空，0：连接失败，1：连接成功</remarks>
		/// * 只含有登录与因为签名超时而断开连接的情况
		///</summary>
		void LogFbConnectResult(int success, string fbId = "");

		///<summary>
		/// FB的断开连接
		/// * 只含有应用设置断开连接的情况
		///</summary>
		void LogFbDisconnect();

		/// <summary>
		/// All three parameters are free text with no defaults; callers must pass every one.
		/// </summary>
		void LogShare(string shareType, string shareContent, string otherData);

		//物品识别部分：
		///<summary>
		/// 物品获得日志
		/// <param name="itemId">物品包含编号</param>
		/// <param name="itemGotCount">获得数量</param>
		/// <param name="itemSource">物品来源</param>
		///</summary>
		void LogItemGot(string itemId, int itemGotCount = 1, int itemSource = 3);

		///<summary>
		/// 物品消耗日志
		/// <param name="itemId">物品包含编号</param>
		/// <param name="itemUsedCount">消耗数量</param>
		/// <param name="itemLeft">剩余数量</param>
		/// <param name="usedTag">使用标识符</param>
		/// <param name="gameStatus">游戏状态</param>
		///</summary>
		void LogItemUsed(string itemId, int itemUsedCount, int itemLeft, string usedTag = "", string gameStatus ="");

		//存档同步识别部分

		///<summary>
		/// 同步数据开始
		/// <param name="operation">DataSyncStart or DataPullStart or DataPushStart</param>
		/// <param name="dataTag">数据标识，可用"part1+part2"等标识出每次请求的部分或全部</param>
		/// <param name="data">请求数据中部分的详细内容"1,2,3,4"形式</param>
		///</summary>
		void LogSyncBegin(SyncOperation operation, string dataTag, string data = null);

		///<summary>
		/// DataSyncDone or DataSyncFail or DataPulled or DataPushed
		/// <param name="operation">DataSyncDone or DataSyncFail or DataPulled or DataPushed</param>
		/// <param name="dataTag">数据标识，可用"part1+part2"等标识出每次请求的部分或全部</param>
		/// <param name="data">请求数据中部分的详细内容"1,2,3,4"形式</param>
		/// <param name="success">0未知 1成功 2失败</param>
		/// <param name="localData">本地详细数据</param>
		/// <param name="localOverrided">（是否）本地被覆盖</param>
		///</summary>
		void LogSyncEnd(SyncOperation operation, string dataTag, string data, int success, string localData = null, int localOverrided = 0);

		void LogTestDevice();
		/// <summary>
		/// overflowCount is the number of entries that did not fit in the cache, reported as one
		/// event.
		/// </summary>
		void LogCacheOverflow(int overflowCount);

		/// <summary>
		/// Logs the event.
		///  使用白名单及红名单的事件记录接口
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="eventParams">Event parameters.</param>
		void LogEvent(string eventName, IDictionary<ParamKey, string> eventParams);

		/// <summary>
		/// Every field after eventFrom defaults to an empty string, so an empty value means "not
		/// given", not a real attribution value.
		/// </summary>
		void LogAdjust(string eventFrom, string adid = "", string networkAndCreative = "",string adgroup = "", string campaign = "",
				string clickLabel = "", string trackerName = "", string trackerToken = "");

		void LogEngagedLd0();
		void LogEngagedTh24();
		void LogCompletedRegistration();
		void LogFirstPlayGame();
		void LogPlayGame();
		void LogStartTutorial();
		void LogCompleteTutorial();
		void LogRated();



		///<summary>
		/// 分享链接相关
		///</summary>
		string GetTrackCodeForShare();
		/// <summary>
		/// Share and support links get separate codes, so each kind of link can be tracked apart.
		/// </summary>
		string GetTrackCodeForSupport();



		//GDPR
		void LogGDPRPageShow(int showTimes);
		/// <summary>
		/// Pass the same showTimes as the matching LogGDPRPageShow so an answer can be tied to its
		/// showing.
		/// </summary>
		void LogGDPRPageAnswer(int showTimes, bool isAccept);
		void LogPrvUserPrivacySet(PrivacyState privacyState, int privacyLevel, int forceAgree);
		void LogAdjustResponseDelegate();
		void LogAdjustForgetMe();
	}
}
