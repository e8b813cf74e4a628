/*
 * Connects a game controller (inventory, ads, level and chapter config, save storage) with a play
 * view for a letter-grid word level. Player actions such as key presses, hints, discards, clears
 * and shuffles go to a per-level LevelController from ClimberPlaySDK, and each result is packed
 * into a result object handed back through a callback. Per-level statistics live in
 * playInfoHistory. The frontier level's controller, guide state and statistics are saved and
 * restored as nested JSON. Init must run before most members, because nearly all of them
 * dereference the game controller it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using BrivaRix.Common;
using BrivaRix.Common.Interface;
using BrivaRix.Common.Enum;
using BrivaRix.CallaVik.ClimberPlaySDK;
using BrivaRix.CallaVik.Controller;
using CallaVik.Data;
using Newtonsoft.Json;
using System;
using SelbeRix.Ads.CP;

/// <summary>
/// Caches two level controllers: one for the frontier level and one for a replayed earlier level.
/// GetLevelData picks between them by comparing CurrentLevelId with maxLevelId.
/// </summary>
public class PlayController : IPlayController
{
    /// <summary>
    /// Set by TryInit on first use, so the one-time SDK, data, guide and font setup runs once per
    /// instance, whether Init or LoadLevel is called first.
    /// </summary>
    public bool isLoad = false;

    /// <summary>
    /// Holds tries, item uses, the fail streak, combo counts and chosen words for the level being
    /// played. LoadNewLevel replaces it with a fresh object whenever it loads a new controller, and
    /// SetFinishSaveData fills it from save data.
    /// </summary>
    private PlayInformationData playInfoHistory = new PlayInformationData();

    //当前关卡的数据
    private LevelController levelInfo = null;
    /// <summary>
    /// Controller for the frontier level (CurrentLevelId == maxLevelId). It is the only level state
    /// that GetSaveString writes, so progress on a replayed earlier level is not saved.
    /// </summary>
    private LevelController maxLevelInfo = null;

    /// <summary>
    /// Set to true at the end of SetSaveData, whether or not parsing succeeded. It stays false only
    /// when SetSaveData returns early because maxLevelId &lt; 1.
    /// </summary>
    private bool beginLoadSaveData = false;

    /// <summary>
    /// Assigned only in Init. Every item, level and ad member below reads through it.
    /// </summary>
    private IGameController gameControllerFroPlay;

    private IPlayViewController playViewController;

    public PlayController(IPlayViewController playViewController)
    {
        this.playViewController = playViewController;
    }

    /// <summary>
    /// Leaves playViewController null. Init calls playViewController.Init(this) and would throw
    /// NullReferenceException unless a view is supplied some other way. CloseView is the only
    /// caller that checks for null.
    /// </summary>
    public PlayController()
    {
        
    }

    /// <summary>
    /// All item values are read live from the game controller on each access, so purchases and uses
    /// show up at once without refreshing anything here.
    /// </summary>
    public int Coin { get { return gameControllerFroPlay.ItemCount(ItemIDType.Coin); } }
    /// <summary>
    /// Combines the theme with the answer length through GetTheme, e.g. "Fruit(5)".
    /// </summary>
    public string CurrentTheme { get { return GetTheme(GetLevelData()); } }

    //hint
    public int HintCount { get { return gameControllerFroPlay.ItemCount(ItemIDType.Hint); } }
    /// <summary>
    /// The setter discards the assigned value, so HintCost always reports the game controller's
    /// cost.
    /// </summary>
    public int HintCost { get { return gameControllerFroPlay.ItemCost(ItemIDType.Hint); } set { } }
    //superHint
    public int SuperHintCount { get { return gameControllerFroPlay.ItemCount(ItemIDType.SuperHint); } }
    public int SuperHintCost { get { return gameControllerFroPlay.ItemCost(ItemIDType.SuperHint); } }
    //shuffle
    public int ShuffleCount { get { return gameControllerFroPlay.ItemCount(ItemIDType.Shuffle); } }
    public int ShuffleCost { get { return gameControllerFroPlay.ItemCost(ItemIDType.Shuffle); } }
    //cule
    public int Cule { get { return gameControllerFroPlay.ItemCount(ItemIDType.Cule); } }
    public int CuleCost { get { return gameControllerFroPlay.ItemCost(ItemIDType.Cule); } }
    //discard
    public int DiscardCount { get { return gameControllerFroPlay.ItemCount(ItemIDType.Discard); } }
    public int DiscardCost { get { return gameControllerFroPlay.ItemCost(ItemIDType.Discard); } }

    /// <summary>
    /// Falls back to 1 when the game controller reports 0 or less, e.g. 0 → 1. maxLevelId has no
    /// fallback, which is why SetSaveData checks it for values below 1.
    /// </summary>
    public int CurrentLevelId { get { return gameControllerFroPlay.CurrentLevelId > 0 ? gameControllerFroPlay.CurrentLevelId : 1; } }
    public int maxLevelId { get { return gameControllerFroPlay.MaxLevelId; } }

    /// <summary>
    /// Maps the ad SDK's banner position to the local enum. It returns None when the banner is
    /// hidden or the position is neither BOTTOM nor TOP.
    /// </summary>
    public BannerAdPosType BannerType
    {
        get
        {
            BannerAdPosType targetType = BannerAdPosType.None;
            if (gameControllerFroPlay.IsBannerShow)
            {
                switch (gameControllerFroPlay.BannerType)
                {
                    case SelbeRix.Ads.BannerPosition.BOTTOM:
                        targetType = BannerAdPosType.Bottom;
                        break;
                    case SelbeRix.Ads.BannerPosition.TOP:
                        targetType = BannerAdPosType.Top;
                        break;
                }
            }
            return targetType;
        }
    }

    /// <summary>
    /// The int cast drops any fractional part of the reported height.
    /// </summary>
    public int bannerHeight { get { return (int)gameControllerFroPlay.BannerHeight; } }

    /// <summary>
    /// Builds a whole FinishResultData just to read ChooseWord. Like every FinishSuccessUI call,
    /// each read also calls playInfoHistory.SetPlayTime.
    /// </summary>
    public List<string> Keys
    {
        get
        {
            FinishResultData finData = FinishSuccessUI(false);
            return finData.ChooseWord;
        }
    }


    /// <summary>
    /// Returns the bare theme text, without the "(length)" suffix that CurrentTheme adds.
    /// </summary>
    public string Clue
    {
        get
        {
            return GetLevelData().GetTheme();
        }
    }
    /// <summary>
    /// This property and the two after it return fixed answers: the clue is always shown, the
    /// progress bar never is, and the completion UI type is the enum's default value.
    /// </summary>
    public bool IsShowClue
    {
        get
        {
            return true;
        }
    }
    public bool IsShowProcessBar
    {
        get
        {
            return false;
        }
    }
    public LevelCompleteUIType LevelCompleteUIType
    {
        get
        {
            return default(LevelCompleteUIType);
        }
    }

    public bool IsHasOpretion(int levelID)
    {
        bool hasOperation = false;
        
        // Levels below the frontier always count as operated and levels above it never do. On the
        // frontier level, it counts once any key has been tried or any item used on it, counts
        // restored from save data included.
        if(levelID < maxLevelId)
        {
            hasOperation = true;
        }
        else if(levelID > maxLevelId)
        {
            hasOperation = false;
        }
        else if(playInfoHistory != null)
        {
            hasOperation = playInfoHistory.TryNumber > 0 || playInfoHistory.UseItemNumber > 0;
        }
        return hasOperation;
    }

    #region 启动
    /// <summary>
    /// The order matters. The game controller is stored first because TryInit passes it to
    /// InitDataController. SDK and data setup run before the view is initialised with this
    /// controller. Save data is applied after that, because SetSaveData reads maxLevelId through
    /// the stored game controller. Registration with PlaySaveMgr comes last.
    /// </summary>
    public void Init(IGameController gameController)
    {
        gameControllerFroPlay = gameController;
        TryInit();
        playViewController.Init(this);
        SetSaveData(gameControllerFroPlay.GetPlayData());
        PlaySaveMgr.Instance.SetPlayController(this);
    }

    /// <summary>
    /// Only closes the view. isLoad, the cached level controllers and playInfoHistory are left as
    /// they are.
    /// </summary>
    public void Destory()
    {
        CloseView();
    }



    /// <summary>
    /// Called from both Init and LoadLevel, and the isLoad guard makes only the first call do any
    /// work. If the "Font/FontBold" asset is missing, Resources.Load returns null and CardFont ends
    /// up null.
    /// </summary>
    private void TryInit()
    {
        if (isLoad == false)
        {

            isLoad = true;

            InitDataController.Instance.InitData(gameControllerFroPlay);
            ClimberPlaySDK.Init();
            GuideController.Instance.Init();
            InitDataController.Instance.CardFont = Resources.Load<Font>("Font/FontBold");
        }
    }
    #endregion

    #region 游戏状态接收
    //开始游戏
    public void PlayGame()
    {
        // Unlocks input before showing the window. PauseGame only locks input, and neither method
        // touches level state.
        playViewController.LockTouce(false);
        playViewController.ShowPlayWindow();
    }
    //暂停游戏，GameController使用
    public void PauseGame()
    {
        playViewController.LockTouce(true);
    }
    //退出游戏
    public void EndGame()
    {
        // Only passes the exit to the game controller. Closing the view is a separate step through
        // CloseView.
        gameControllerFroPlay.ExitGamePlay();
    }
    //关闭界面
    public void CloseView()
    {
        // The null check lets CloseView run on an instance built with the parameterless
        // constructor.
        if(playViewController != null)
        {
            playViewController.Close();
        }
    }
    #endregion

    #region 系统UI请求
    //系统UI请求
    public void RequestSystemTip(string targetName)
    {
        // Matches the exact target name, and any other name is ignored. "LevelCompleteUI" always
        // opens the completion screen and skips the chapter-end check that ShowLevelComplate
        // makes.
        switch (targetName)
        {
            case "LevelCompleteUI":
                ShowLevelComplete();
                break;
            case "RVTipUI":
                ShowRVTipUI();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A chapter's last level gets the completion screen, and any other level moves straight to the
    /// next one. Both paths call FinishSuccessUI and LevelCompleted. The rate prompt is checked
    /// afterwards, using CurrentLevelId as read after those calls.
    /// </summary>
    public void ShowLevelComplate()
    {
        //判断当前关卡是否为该章节的最后一关
        LevelData LevelConfig = GetMapConfigNowLevelData();
        Chapter Chapter = GetMapConfigNowChapterData(LevelConfig);
        // Uses the same SubjectId comparison as IsChapterLastLevel.
        if (LevelConfig.SubjectId == Chapter.MaxLevel.SubjectId)
        {
            ShowLevelComplete();
        }
        else
        {
            PlayNextLevel();
        }
        try
        {
            // Takes the text before the first '_' of the rate config as a level id, e.g. "12_3" →
            // 12. The prompt shows when CurrentLevelId reads 13 at this point and the "Rated"
            // PlayerPrefs flag is still 0. The flag is set before showing, so the prompt appears
            // at most once. A missing or non-numeric config throws, and the empty catch swallows
            // it.
            int targetLevelId = int.Parse(gameControllerFroPlay.GetRateConfig.Split('_')[0]);
            if (CurrentLevelId - 1 == targetLevelId && PlayerPrefs.GetInt("Rated", 0) == 0)
            {
                PlayerPrefs.SetInt("Rated", 1);
                gameControllerFroPlay.ShowGameViewUI("RateUI");
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// FinishSuccessUI runs before LevelCompleted, so the result it builds reads CurrentLevelId
    /// before the game controller is told the level is done. The returned result is dropped here.
    /// </summary>
    private void ShowLevelComplete()
    {
        FinishSuccessUI(true);
        gameControllerFroPlay.LevelCompleted(CurrentLevelId);
        gameControllerFroPlay.ShowGameViewUI("LevelCompleteUI");
    }

    /// <summary>
    /// Input is unlocked in every case. The RV tip is shown, after the free-coin panel is closed,
    /// only when a rewarded video is available. Otherwise nothing appears.
    /// </summary>
    public void ShowRVTipUI()
    {
        playViewController.LockTouce(false);
        if (gameControllerFroPlay != null)
        {
            if (gameControllerFroPlay.IsRewardVideoAvailable())
            {
                MonoSingleton<PlayViewController>.Instance.CloseFreeCoin();
                gameControllerFroPlay.ShowGameViewUI("RVTipUI");
            }
        }
    }
    #endregion

    #region 关卡/分数系统接口

    //判断是否为章节最后一关
    public bool IsChapterLastLevel()
    {
        // Compares the current level's SubjectId with its chapter's MaxLevel SubjectId.
        LevelData LevelConfig = GetMapConfigNowLevelData();
        Chapter Chapter = GetMapConfigNowChapterData(LevelConfig);
        if (LevelConfig.SubjectId == Chapter.MaxLevel.SubjectId)
        {
            return true;
        }
        return false;
    }

    public void PlayNextLevel()
    {
        // Same record-and-notify steps as ShowLevelComplete, but then re-initialises the view
        // through its parameterless Init instead of opening the completion UI.
        FinishSuccessUI(true);
        gameControllerFroPlay.LevelCompleted(CurrentLevelId);
        playViewController.Init();
    }

    /// <summary>
    /// Sums Count over coin entries only. For example, [coin 10, hint 1, coin 5] gives 15, and an
    /// empty list gives 0.
    /// </summary>
    int GetRewardGoldCount(List<RewardItem> arr)
    {
        int temp = 0;
        for (int i = 0, length = arr.Count; i < length; i++)
        {
            if (arr[i].ItemId == (int)ItemIDType.Coin)
            {
                temp += arr[i].Count;
            }
        }
        return temp;
    }

    #endregion

    //获取"当前"关卡内部实时数据
    LevelController GetLevelData()
    {
        // Each cache is filled on first use and not checked against CurrentLevelId here. When the
        // level changes, LoadNewLevel or LoadLevel must refresh them, or a stale controller is
        // returned.
        if (CurrentLevelId == maxLevelId)
        {
            if (maxLevelInfo == null)
            {
                maxLevelInfo = ClimberPlaySDK.GetLevelController(maxLevelId);
            }
            return maxLevelInfo;
        }
        else
        {
            if (levelInfo == null)
            {
                levelInfo = ClimberPlaySDK.GetLevelController(CurrentLevelId);
            }
            return levelInfo;
        }
    }

    void LoadNewLevel()
    {
        // On the frontier level, an existing controller for the same id, such as one restored from
        // save data, is kept together with its statistics, so progress survives. On any other
        // level, both the controller and the statistics are rebuilt every time, so a replay always
        // starts from scratch.
        if (CurrentLevelId == maxLevelId)
        {
            if (maxLevelInfo == null || maxLevelInfo.GetLevelId() != CurrentLevelId)
            {
                playInfoHistory = new PlayInformationData();
                maxLevelInfo = ClimberPlaySDK.GetLevelController(CurrentLevelId);
            }
        }
        else
        {
            playInfoHistory = new PlayInformationData();
            levelInfo = ClimberPlaySDK.GetLevelController(CurrentLevelId);
        }
    }
    #region 当前章节/关卡 基础属性
    //获取当前章节背景资源包id
    public string GetBgResourcesId()
    {
        // Looks up the chapter through CurrentLevelId, so it uses that property's fallback to
        // level 1.
        Chapter nowChapter = GetMapConfigNowChapterData(CurrentLevelId);
        return nowChapter.ChapterInfo.BgResourcesId;
    }
    //判断是否开启广告
    public bool OwnAD()
    {
        // Reports whether the banner is shown, by reading IsBannerShow directly.
        return gameControllerFroPlay.IsBannerShow;
    }
    //获取当前关卡地图配置信息
    public LevelData GetMapConfigNowLevelData()
    {
        // The overloads without a level argument use CurrentLevelId. The others look up the given
        // level or LevelData directly.
        return gameControllerFroPlay.GetLevel(CurrentLevelId);
    }
    //获取关卡地图配置信息
    public LevelData GetMapConfigNowLevelData(int targetLevel)
    {
        return gameControllerFroPlay.GetLevel(targetLevel);
    }
    //获取当前章节信息
    public Chapter GetMapConfigNowChapterData()
    {
        LevelData targetLevelConfig = gameControllerFroPlay.GetLevel(CurrentLevelId);
        return gameControllerFroPlay.GetChapter(targetLevelConfig);
    }
    //获取目标关卡的章节信息
    public Chapter GetMapConfigNowChapterData(int targetLevel)
    {
        LevelData targetLevelConfig = gameControllerFroPlay.GetLevel(targetLevel);
        return gameControllerFroPlay.GetChapter(targetLevelConfig);
    }
    //获取目标关卡的章节信息
    public Chapter GetMapConfigNowChapterData(LevelData targetLevelConfig)
    {
        return gameControllerFroPlay.GetChapter(targetLevelConfig);
    }
    //领取通关奖励
    public void CollectLevelReward()
    {
        // Adds the sum of the current level's coin rewards, tagged as a chapter reward. AddItem is
        // still called with 0 when the level lists no coin entries.
        int rewardCoinCount = 0;
        LevelData nowLevelData = GetMapConfigNowLevelData();
        for (int i = 0, length = nowLevelData.RewardItemList.Count; i < length; i++)
        {
            if (nowLevelData.RewardItemList[i].ItemId == (int)ItemIDType.Coin)
            {
                rewardCoinCount += nowLevelData.RewardItemList[i].Count;
            }
        }

        gameControllerFroPlay.AddItem(ItemIDType.Coin, rewardCoinCount, GTAGoldGetType.ChapterReward);
    }
    #endregion

    #region 游戏步骤接口
    //GameController请求激励视频
    //返回激励视频解锁状态
    public bool GetRVState()
    {
        // Rewarded video is reported unavailable while a guide is running, or before Init has
        // stored a game controller.
        if (GuideController.Instance.NowIsGuiding)
        {
            return false;
        }
        if (gameControllerFroPlay != null)
        {
            return gameControllerFroPlay.IsRewardVideoAvailable();
        }
        return false;
    }

    //GameController请求启动关卡

    public void LoadLevel()
    {
        // LoadNewLevel reads CurrentLevelId through the game controller, so Init must already have
        // run, even though TryInit is repeated here. When IsClearance reports true, both caches
        // are replaced with fresh controllers for CurrentLevelId, which discards any restored
        // frontier progress. The guide config is adjusted last, because it reads the controller
        // chosen by GetLevelData.
        TryInit();
        LoadNewLevel();
        if (gameControllerFroPlay.IsClearance())
        {
            levelInfo = ClimberPlaySDK.GetLevelController(CurrentLevelId);
            maxLevelInfo = ClimberPlaySDK.GetLevelController(CurrentLevelId);
        }
        TryChangeGuideConfigWordId();
    }

    #region LevelFinish 条目
    //成功通关接口
    //地板统计画面数据
    public FinishResultData FinishSuccessUI(bool seendMessage = false)
    {
        //统计通关埋点
        playInfoHistory.SetPlayTime();

        // SetPlayTime runs first, so PlayTime reflects this call. The cast drops its fraction.
        // Both GetLevelData calls return the same cached controller.
        FinishResultData result = new FinishResultData()
        {
            LevelId = CurrentLevelId,
            ThemeInfo = GetLevelData().GetTheme(),
            TryNumber = playInfoHistory.TryNumber,
            PlayTime = (int)playInfoHistory.PlayTime,
            Answer = GetLevelData().GetAnswerToList(),
            ChooseWord = playInfoHistory.ChooseWordList,
            ChooseExtra = playInfoHistory.ExtraList,
            MaxComboTimes = playInfoHistory.MaxComboTimes
        };
        if (seendMessage)
        {
            Debug.Log("发送成功界面数据");
        }
        return result;
    }
    #endregion

    #region PlayWindow 条目
    //获取地图初始化图位置
    public Vector2 GetMapBeginPos()
    {
        // Returns the map centre of the first level of the current chapter, or Vector2.zero when
        // the SDK returns no controller for it.
        Vector2 targetPos = Vector2.zero;
        //获取关卡的信息
        LevelData lData = GetMapConfigNowLevelData();
        Chapter tempChapter = GetMapConfigNowChapterData(lData);
        LevelController levelOfStart = ClimberPlaySDK.GetLevelController(SubjectIdToLevelId(tempChapter.MinLevel.SubjectId));
        if (levelOfStart != null)
        {
            targetPos = levelOfStart.GetMapCenter();
        }
        return targetPos;
    }

    public void GetGameLayoutData(Action<PlayInitResultData> callBack)
    {
        // MakeFinishAnim is evaluated only when every cell is full, and otherwise keeps its
        // default. The callback runs synchronously at the end of the method.
        PlayInitResultData resultData = new PlayInitResultData();
        LevelController levelController = GetLevelData();

        resultData.AllCellFull = levelController.CellFull();
        if (resultData.AllCellFull)
        {
            resultData.MakeFinishAnim = levelController.GameSuccessState();
        }
        
        resultData.ThemeInfo = GetTheme(levelController);
        resultData.LevelId = CurrentLevelId;
        resultData.MapCenter = levelController.GetMapCenter();
        resultData.NowLevelMap = levelController.GetNowLevelMap();
        resultData.RoundLevelMap = levelController.GetRoundMap();
        resultData.KeyboardMap = levelController.GetKeyboardMap();


        #region 地图奖励星星判断
        //纳入奖励范围的关卡ID
        List<int> rewardLevelIdArray = new List<int>();
        LevelData tempLevel = GetMapConfigNowLevelData();
        Chapter tempChapter = GetMapConfigNowChapterData(tempLevel);
        // The next chapter is the one whose first SubjectId directly follows the current chapter's
        // last, e.g. a chapter ending at 300010 links to one starting at 300011. The previous
        // chapter is found the same way in reverse. List.Find yields null when nothing matches.
        Chapter nextChapter = gameControllerFroPlay.ChapterList.Find((Chapter x) => { return x.MinLevel.SubjectId == tempChapter.MaxLevel.SubjectId + 1; });
        Chapter lastChapter = gameControllerFroPlay.ChapterList.Find((Chapter x) => { return x.MaxLevel.SubjectId == tempChapter.MinLevel.SubjectId - 1; });


        // Candidate levels come from the current chapter and then the next one. A level qualifies
        // if it has any reward items, and each chapter's last level qualifies even without
        // rewards. Null entries are skipped, and the Contains check keeps each SubjectId only
        // once.
        List<int> tempSubjectIdArray = new List<int>();
        for (int i = 0, length = tempChapter.LevelDataList.Count; i < length; i++)
        {
            LevelData tempData = tempChapter.LevelDataList[i];
            if (tempData != null && !tempSubjectIdArray.Contains(tempData.SubjectId))
            {
                if (tempData.RewardItemList.Count > 0)
                {
                    tempSubjectIdArray.Add(tempData.SubjectId);
                }
                else if (tempData.SubjectId == tempChapter.MaxLevel.SubjectId)
                {
                    tempSubjectIdArray.Add(tempData.SubjectId);
                }
            }
        }
        if (nextChapter != null)
        {
            for (int i = 0, length = nextChapter.LevelDataList.Count; i < length; i++)
            {
                LevelData tempData = nextChapter.LevelDataList[i];
                if (tempData != null && !tempSubjectIdArray.Contains(tempData.SubjectId))
                {
                    if (tempData.RewardItemList.Count > 0)
                    {
                        tempSubjectIdArray.Add(tempData.SubjectId);
                    }
                    else if (tempData.SubjectId == nextChapter.MaxLevel.SubjectId)
                    {
                        tempSubjectIdArray.Add(tempData.SubjectId);
                    }
                }
            }
        }


        // Coins are counted only when the current level is itself a candidate, and they are reset
        // to 0 when it is also the chapter's last level. Only candidates at or after the current
        // level are added. For example, with the current level at 300004 and candidates 300003,
        // 300006 and 300010, levels 6 and 10 are listed and level 3 is not.
        int id = 0;
        for (int i = 0, length = tempSubjectIdArray.Count; i < length; i++)
        {
            id = tempSubjectIdArray[i];
            //通关这一关给奖励的关卡
            if (id == tempLevel.SubjectId)
            {
                for (int j = 0, jlength = tempLevel.RewardItemList.Count; j < jlength; j++)
                {
                    if (tempLevel.RewardItemList[j].ItemId == (int)ItemIDType.Coin)
                    {
                        resultData.RewardCoinNumber += tempLevel.RewardItemList[j].Count;
                    }
                }
                //章节通关
                if(id == tempChapter.MaxLevel.SubjectId)
                {
                    resultData.RewardCoinNumber = 0;
                }
            }
            if (id >= tempLevel.SubjectId)
            {
                id = SubjectIdToLevelId(id);
                if (!resultData.RewardLevelIdArray.Contains(id))
                {
                    resultData.RewardLevelIdArray.Add(id);
                }

                // Combines the positions LevelController reports for this level id into
                // RewardLevelPos using Tool_Array.ArrayAdd.
                resultData.RewardLevelPos = Tool_Array.ArrayAdd(resultData.RewardLevelPos, levelController.GetTargetLevelPosArray(id));
            }
        }
        #endregion
        #region 获取目标关卡的坐标位置
        if (lastChapter != null)
        {
            // Map y coordinates are scaled by TempMoveValue (2), so a centre y of 150 becomes a
            // gauge height of 300.
            resultData.LastChapterBeginPos = LevelController.GetMapCenter(SubjectIdToLevelId(lastChapter.MinLevel.SubjectId)).y * TempMoveValue;
            resultData.LastChapterEndPos = LevelController.GetMapCenter(SubjectIdToLevelId(lastChapter.MaxLevel.SubjectId)).y * TempMoveValue;
        }

        if (nextChapter != null)
        {
            resultData.NextChapterBeginPos = LevelController.GetMapCenter(SubjectIdToLevelId(nextChapter.MinLevel.SubjectId)).y * TempMoveValue;
            resultData.NextChapterEndPos = LevelController.GetMapCenter(SubjectIdToLevelId(nextChapter.MaxLevel.SubjectId)).y * TempMoveValue;
        }

        if (tempChapter != null)
        {
            resultData.NowChapterBeginPos = LevelController.GetMapCenter(SubjectIdToLevelId(tempChapter.MinLevel.SubjectId)).y * TempMoveValue;
            resultData.NowChapterEndPos = LevelController.GetMapCenter(SubjectIdToLevelId(tempChapter.MaxLevel.SubjectId)).y * TempMoveValue;
        }

        // The previous level is SubjectId - 1, e.g. 300007 → level 6. For 300001 this asks for
        // level id 0.
        resultData.NowLevelPos = LevelController.GetMapCenter(SubjectIdToLevelId(tempLevel.SubjectId)).y * TempMoveValue;

        resultData.LastLevelPos =  LevelController.GetMapCenter(SubjectIdToLevelId(tempLevel.SubjectId - 1)).y * TempMoveValue;

        #endregion
        callBack.Invoke(resultData);
    }

    /// <summary>
    /// A lighter refresh that returns only the cell map and the keyboard map.
    /// </summary>
    public void GetGameLayoutRefreshData(Action<PlayRefreshResultData> callBack)
    {
        PlayRefreshResultData resultData = new PlayRefreshResultData();
        LevelController levelController = GetLevelData();

        resultData.NowLevelMap = levelController.GetNowLevelMap();
        resultData.KeyboardMap = levelController.GetKeyboardMap();

        callBack.Invoke(resultData);
    }

    /// <summary>
    /// TryNumber is counted before the key is applied, so even a rejected key counts as a try and
    /// marks the frontier level as operated. When a key leaves the board full but unsolved, and
    /// that includes a rejected key on an already full board, the fail streak grows. Reaching
    /// rvTurntableTimes resets the streak and shows the turntable, unless a guide is running. Any
    /// other outcome resets the streak. With the default of 2, the second consecutive wrong full
    /// board shows it.
    /// </summary>
    public void UseKey(int key, Action<UseKeyResultData> callBack)
    {
        playInfoHistory.TryNumber++;
        UseKeyResultData resultData = new UseKeyResultData();
        LevelController levelController = GetLevelData();
        resultData.State = levelController.UseKey(key);

        resultData.Combo = GetCombo();
        resultData.AllCellFull = levelController.CellFull();
        if (resultData.State && resultData.AllCellFull)
        {
            resultData.MakeFinishAnim = levelController.GameSuccessState();
        }
        // The guide step is finished on every key press, before the failure handling below.
        TryFinishItemGuide();
        //已满 但出现错误
        if (!resultData.MakeFinishAnim && resultData.AllCellFull)
        {
            CheckGuide(GuideEventType.ErrorWordEvent);
            playInfoHistory.NowFailTimes++;
            if (playInfoHistory.NowFailTimes >= rvTurntableTimes)
            {
                playInfoHistory.NowFailTimes = 0;
                if (!GuideController.Instance.NowIsGuiding)
                {
                    MonoSingleton<PlayViewController>.Instance.ShowTurnTable();
                }                
            }
        }
        else
        {
            playInfoHistory.NowFailTimes = 0;
        }
        resultData.NowLevelMap = levelController.GetNowLevelMap();
        resultData.KeyboardMap = levelController.GetKeyboardMap();
        callBack.Invoke(resultData);
       
    }

    /// <summary>
    /// While a guide is running on its configured level, cancelling is refused: State is false and
    /// the unchanged maps are returned. Otherwise fullness is captured before the cancel, so
    /// MakeCloseFullAnim is set only when a successful cancel opens a board that was full. The
    /// guide step finishes after the callback.
    /// </summary>
    public void CancelUseCell(int cardId, Action<CancelCardResultData> callBack)
    {
        CancelCardResultData resultData = new CancelCardResultData();
        //引导时，卡牌回退 锁定
        if (GuideController.Instance.NowIsGuiding && maxLevelId == GuideController.Instance.NeedChangeConfigLevelId)
        {
            LevelController levelController = GetLevelData();
            resultData.State = false;
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();
            callBack.Invoke(resultData);
        }
        else
        {
            LevelController levelController = GetLevelData();
            bool isFull = levelController.CellFull();
            resultData.State = levelController.CancelUseCell(cardId);
            if (resultData.State && isFull)
            {
                resultData.MakeCloseFullAnim = true;
            }
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();
            callBack.Invoke(resultData);
            TryFinishItemGuide();
        }
    }
    //获取当前游戏状态
    public GameStateType GetGameState()
    {
        // Finsih is reported only when the level controller reports success, and None in every
        // other state.
        return (GetLevelData().GameSuccessState() == true) ? GameStateType.Finsih : GameStateType.None;
    }

    #endregion
    #endregion

    #region PlayView 条目

    #region 操作UI
    /// <summary>
    /// The index argument is ignored, and the whole answer of the current level is returned.
    /// </summary>
    public string GetAnswer(int index)
    {
        return GetLevelData().GetAnswer();
    }
    #endregion

    #region 辅助操作
    /// <summary>
    /// CanUseItem passes when a hint is owned or enough coins cover its cost. UseItemNumber counts
    /// the attempt even if HintAChar fails, but the item is charged only when it succeeds. The cell
    /// map is captured before the hint so AnalysisMapChangeTest can find the newly revealed cell.
    /// When no hint can be afforded, input is unlocked and the shop opens.
    /// </summary>
    public void Hint(Action<HintResultData> callBack)
    {
        bool isCanUse = CanUseItem(ItemIDType.Hint);
        if (isCanUse)
        {
            playInfoHistory.UseItemNumber++;
            HintResultData resultData = new HintResultData();
            LevelController levelController = GetLevelData();
            List<WordCellData> oldMapData = levelController.GetNowLevelMap();
            List<KeyboardData> oldKeyboardMap = levelController.GetKeyboardMap();
            resultData.State = levelController.HintAChar();
            if (resultData.State)
            {
                TryUseItem(ItemIDType.Hint);
            }
            resultData.Combo = GetCombo();
            resultData.AllCellFull = levelController.CellFull();
            if (resultData.State && resultData.AllCellFull)
            {
                resultData.MakeFinishAnim = levelController.GameSuccessState();
            }
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();

            AnalysisMapChangeTest(oldMapData, resultData.NowLevelMap,ref resultData);

            callBack.Invoke(resultData);
            if (resultData.State)
            {
                TryFinishItemGuide();
            } 
        }
        else
        {
            playViewController.LockTouce(false);
            gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    /// <summary>
    /// Same flow as the single-callback overload. UseState(true) is invoked before callBack
    /// whenever a hint was affordable, even if HintAChar then fails, and only when the delegate has
    /// a Target, so a delegate to a static method is never called. The shop path never invokes
    /// UseState.
    /// </summary>
    public void Hint(Action<HintResultData> callBack,Action<bool> UseState)
    {
        bool isCanUse = CanUseItem(ItemIDType.Hint);
        if (isCanUse)
        {
            playInfoHistory.UseItemNumber++;
            HintResultData resultData = new HintResultData();
            LevelController levelController = GetLevelData();
            List<WordCellData> oldMapData = levelController.GetNowLevelMap();
            List<KeyboardData> oldKeyboardMap = levelController.GetKeyboardMap();
            resultData.State = levelController.HintAChar();
            if (resultData.State)
            {
                TryUseItem(ItemIDType.Hint);
            }
            resultData.Combo = GetCombo();
            resultData.AllCellFull = levelController.CellFull();
            if (resultData.State && resultData.AllCellFull)
            {
                resultData.MakeFinishAnim = levelController.GameSuccessState();
            }
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();

            AnalysisMapChangeTest(oldMapData, resultData.NowLevelMap, ref resultData);
            if (UseState != null && UseState.Target != null)
            {
                UseState.Invoke(true);
            }
            callBack.Invoke(resultData);
            if (resultData.State)
            {
                TryFinishItemGuide();
            }
        }
        else
        {
            playViewController.LockTouce(false);
            gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    /// <summary>
    /// Scans up to the shorter list and stops at the first cell that became pinned, either from
    /// empty or from a full cell holding a different word. chooseCard keeps its prior value when no
    /// cell matches. For example, old [Full 'A'] with new [Pin 'A'] is skipped, but new [Pin 'B']
    /// is chosen.
    /// </summary>
    private void AnalysisMapChangeTest(List<WordCellData> oldMap, List<WordCellData> newMap, ref HintResultData resultData)
    {
        int length = Mathf.Min(oldMap.Count, newMap.Count);
        for (int i = 0; i < length; i++)
        {
            //从无到有
            if (newMap[i].PlayState == CellPlayStateType.WordPin && oldMap[i].PlayState == CellPlayStateType.WordPlayEmpty)
            {

                resultData.chooseCard = newMap[i].Id;
                break;

            }
            //状态相同 值不同
            if (newMap[i].PlayState == CellPlayStateType.WordPin && oldMap[i].PlayState == CellPlayStateType.WordPlayFull)
            {
                if (newMap[i].Word != oldMap[i].Word)
                {
                    resultData.chooseCard = newMap[i].Id;
                    break;
                }

            }
        }
    }

    /// <summary>
    /// Unlike the Test variant, this does not stop at a match, so the last matching cell wins. It
    /// also records a cell that went from full to empty as rebackCard and logs each match.
    /// </summary>
    private void AnalysisMapChange(List<WordCellData> oldMap,List<WordCellData> newMap,ref HintResultData resultData)
    {
        int length = Mathf.Min(oldMap.Count, newMap.Count);
        for (int i = 0; i < length; i++)
        {
            //从无到有
            if (newMap[i].PlayState == CellPlayStateType.WordPin && oldMap[i].PlayState == CellPlayStateType.WordPlayEmpty)
            {
                Debug.Log("chooseCard");
                resultData.chooseCard = newMap[i].Id;
            }
            //状态相同 值不同
            else if(newMap[i].PlayState == CellPlayStateType.WordPin && oldMap[i].PlayState == CellPlayStateType.WordPlayFull && newMap[i].Word != oldMap[i].Word)
            {
                Debug.Log("chooseCard");
                resultData.chooseCard = newMap[i].Id;
            }
            else if(newMap[i].PlayState == CellPlayStateType.WordPlayEmpty && oldMap[i].PlayState == CellPlayStateType.WordPlayFull)
            {
                Debug.Log("rebackCard");
                resultData.rebackCard = newMap[i].Id;
            }
        }
    }

    /// <summary>
    /// The keyboard counterpart: a key going from Choose to Normal sets rebackKeyboard, and one
    /// going from Normal to PinCell sets chooseKeyboard. The last match of each kind wins.
    /// </summary>
    private void AnalysisKayboardChange(List<KeyboardData> oldKeyboardMap, List<KeyboardData> newKeyboardMap, ref HintResultData resultData)
    {
        int length = Mathf.Min(oldKeyboardMap.Count, newKeyboardMap.Count);
        for (int i = 0; i < length; i++)
        {
            if(newKeyboardMap[i].State == KeyboardStateType.Normal && oldKeyboardMap[i].State == KeyboardStateType.Choose)
            {
                Debug.Log("rebackKeyboard");
                resultData.rebackKeyboard = newKeyboardMap[i].Id;
            }
            else if(newKeyboardMap[i].State == KeyboardStateType.PinCell && oldKeyboardMap[i].State == KeyboardStateType.Normal)
            {
                Debug.Log("chooseKeyboard");
                resultData.chooseKeyboard = newKeyboardMap[i].Id;
            }

        }
    }

    /// <summary>
    /// If the level already reports discard state, input is unlocked and the method returns with no
    /// callback and no charge. Otherwise it mirrors Hint: the use is counted, the item is charged
    /// only on success, and the shop opens when the item cannot be afforded.
    /// </summary>
    public void Discard(Action<DiscardResultData> callBack)
    {
        LevelController levelController = GetLevelData();
        if (levelController.GetDiscardState())
        {
            playViewController.LockTouce(false);
            return;
        }
        if (CanUseItem(ItemIDType.Discard))
        {
            playInfoHistory.UseItemNumber++;
            DiscardResultData resultData = new DiscardResultData();
            resultData.State = levelController.HintDiscardLetters();
            if (resultData.State)
            {
                TryUseItem(ItemIDType.Discard);
            }
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();
            callBack.Invoke(resultData);
            if (resultData.State)
            {
                TryFinishItemGuide();
            }
        }
        else
        {
            playViewController.LockTouce(false);
            gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    /// <summary>
    /// Signals UseState(false) when discarding was already done, and UseState(true) before callBack
    /// on the use path. Both are guarded by the same Target check as the Hint overload.
    /// </summary>
    public void Discard(Action<DiscardResultData> callBack, Action<bool> UseState)
    {
        LevelController levelController = GetLevelData();
        if (levelController.GetDiscardState())
        {
            if (UseState != null && UseState.Target != null)
            {
                UseState.Invoke(false);
            }
            playViewController.LockTouce(false);
            return;
        }
        if (CanUseItem(ItemIDType.Discard))
        {
            playInfoHistory.UseItemNumber++;
            DiscardResultData resultData = new DiscardResultData();
            resultData.State = levelController.HintDiscardLetters();
            if (resultData.State)
            {
                TryUseItem(ItemIDType.Discard);
            }
            resultData.NowLevelMap = levelController.GetNowLevelMap();
            resultData.KeyboardMap = levelController.GetKeyboardMap();
            if (UseState != null && UseState.Target != null)
            {
                UseState.Invoke(true);
            }
            callBack.Invoke(resultData);
            if (resultData.State)
            {
                TryFinishItemGuide();
            }
        }
        else
        {
            playViewController.LockTouce(false);
            gameControllerFroPlay.ShowGameViewUI("ShopUI");
        }
    }

    /// <summary>
    /// Counted as an item use, although nothing is checked or charged. The guide step is finished
    /// afterwards.
    /// </summary>
    public void CleanInput(Action<CleanInputResultData> callBack)
    {
        playInfoHistory.UseItemNumber++;
        CleanInputResultData resultData = new CleanInputResultData();
        LevelController levelController = GetLevelData();
        levelController.CleanInput();
        resultData.NowLevelMap = levelController.GetNowLevelMap();
        resultData.KeyboardMap = levelController.GetKeyboardMap();
        callBack.Invoke(resultData);
        TryFinishItemGuide();
    }

    /// <summary>
    /// Also counted as an item use and free, but it returns only the keyboard map and does not
    /// advance the guide.
    /// </summary>
    public void ShuffleKeyboard(Action<ShuffleKeyboardResultData> callBack)
    {
        playInfoHistory.UseItemNumber++;

        ShuffleKeyboardResultData resultData = new ShuffleKeyboardResultData();
        LevelController levelController = GetLevelData();
        levelController.ShuffleKeyboard();
        resultData.KeyboardMap = levelController.GetKeyboardMap();
        callBack.Invoke(resultData);
    }
    #endregion

    /// <summary>
    /// Owned stock wins first, and coins are checked only when none is owned. For example, with 0
    /// hints, a cost of 60 and 100 coins it returns true, and with 50 coins it returns false.
    /// </summary>
    private bool CanUseItem(ItemIDType type)
    {
        bool canUse = gameControllerFroPlay.ItemCount(type) > 0;
        if(!canUse)
        {
            canUse = Coin >= gameControllerFroPlay.ItemCost(type);
        }
        return canUse;
    }

    /// <summary>
    /// Consumes from owned stock first. Otherwise one item is bought and then used, and nothing is
    /// used when BuyItem returns false.
    /// </summary>
    private void TryUseItem(ItemIDType type)
    {
        if (gameControllerFroPlay.ItemCount(type) > 0)
        {
            gameControllerFroPlay.UseItem(type, 1);
        }
        else
        {
            if (gameControllerFroPlay.BuyItem(type, 1))
            {
                gameControllerFroPlay.UseItem(type, 1);
            }
        }
    }

    public void UseItem(ItemIDType type, Action<bool> UseState)
    {
        // The view is refreshed for every type. Only Hint and Discard are routed to the view's
        // click handlers with UseState, so for the other types UseState is never invoked.
        MonoSingleton<PlayViewController>.Instance.RefreshUI();
        switch (type)
        {
            case ItemIDType.Coin:
                break;
            case ItemIDType.InfinityHP:
                break;
            case ItemIDType.Hint:
                MonoSingleton<PlayViewController>.Instance.OnClickHint(UseState);
                break;
            case ItemIDType.SuperHint:
                break;
            case ItemIDType.Cule:
                break;
            case ItemIDType.Compass:
                break;
            case ItemIDType.Null:
                break;
            case ItemIDType.Shuffle:
                break;
            case ItemIDType.Discard:
                MonoSingleton<PlayViewController>.Instance.OnClickDiscard(UseState);
                break;
            default:
                break;
        }
    }


    void ResetCombo()
    {
        // Delegates straight to playInfoHistory.ResetCombo.
        playInfoHistory.ResetCombo();
    }

    public int GetCombo()
    {
        // Shifts the combo count down by one and clamps it to 0..5. For example, 0 or 1 → 0, 3 → 2
        // and 9 → 5.
        int ret = playInfoHistory.NowComboTimes - 1;
        ret = ret < 0 ? 000000: ret;
        ret = ret > 5 ? 5: ret;
        return ret;
    }

    #endregion

    #region 存储与读取
    /// <summary>
    /// TypeNameHandling.Auto writes $type only where a value's runtime type differs from its
    /// declared type, and honours it on read. The same settings are used for every save read and
    /// write here.
    /// </summary>
    private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto };

    public void SaveData()
    {
        // Does nothing before Init has stored a game controller.
        if (gameControllerFroPlay != null)
        {
            string jsonString = GetSaveString();
            gameControllerFroPlay.SavePlayData(jsonString);
        }
    }

    public string GetSaveString()
    {
        // Each part is the string returned by its component's GetSaveData, so the result is JSON
        // that nests JSON strings. A part whose source is null is left at its default.
        PlayControllerSaveData saveData = new PlayControllerSaveData();
        if (maxLevelInfo != null)
        {
            saveData.LevelInfo = maxLevelInfo.GetSaveData();
        }
        if (GuideController.Instance != null)
        {
            saveData.GuideInfo = GuideController.Instance.GetSaveData();
        }
        if (playInfoHistory != null)
        {
            saveData.FinishData = playInfoHistory.GetSaveData();
        }

        return JsonConvert.SerializeObject(saveData, tempJsonSerializerSettings);
    }

    private void SetSaveData(string info)
    {
        // No save data is applied when the game controller reports no frontier level.
        if (maxLevelId < 1)
        {
            return;
        }

        PlayControllerSaveData tempData = null;
        try
        {
            // Parts are restored in the order level, guide, then statistics. If deserialisation
            // yields null, a fresh frontier controller is created instead. An exception is only
            // logged, and anything already restored stays in place.
            tempData = JsonConvert.DeserializeObject(info, typeof(PlayControllerSaveData), tempJsonSerializerSettings) as PlayControllerSaveData;
            if (tempData != null)
            {
                SetPlaySaveData(tempData.LevelInfo);
                SetGuideSaveData(tempData.GuideInfo);
                SetFinishSaveData(tempData.FinishData);
            }
            else
            {
                maxLevelInfo = ClimberPlaySDK.GetLevelController(maxLevelId);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        beginLoadSaveData = true;
    }

    void SetPlaySaveData(string info)
    {
        try
        {
            // The string is parsed once here only to read LevelId. The controller for that saved
            // id then parses the same string itself. If it rejects the data, or the restored
            // answer fails the ConfigMgr check, the controller is reinitialised for that level.
            // Any exception is swallowed, leaving maxLevelInfo as it was at that moment.
            LevelController.SaveDataInfo tempData = JsonConvert.DeserializeObject(info, typeof(LevelController.SaveDataInfo), tempJsonSerializerSettings) as LevelController.SaveDataInfo;
            if (tempData != null)
            {
                maxLevelInfo = ClimberPlaySDK.GetLevelController(tempData.LevelId);
                if (maxLevelInfo.SetSaveData(info))
                {
                    //答案校验失败，重新初始化数据
                    if (!ConfigMgr.Instance.CheckLevelAnswer(tempData.LevelId, maxLevelInfo.GetAnswer()))
                    {
                        maxLevelInfo.Init(tempData.LevelId);
                    }
                }
                else
                {
                    maxLevelInfo.Init(tempData.LevelId);
                } 
            }
        }
        catch
        {
        }
    }

    void SetGuideSaveData(string info)
    {
        // Passes the raw guide string straight to the guide singleton.
        GuideController.Instance.SetSaveData(info);
    }

    void SetFinishSaveData(string info)
    {
        // Statistics are restored, but the fail streak is zeroed, so the turntable count starts
        // over after loading.
        if (playInfoHistory != null)
        {
            playInfoHistory.SetSaveData(info);
            playInfoHistory.NowFailTimes = 0;
        }
    }

    #endregion



    #region Guide system
    public void CheckGuide()
    {
        // Re-registers this controller each time before asking whether a guide exists for the
        // current level id.
        GuideController.Instance.RegisterPlayController(this);
        if (GuideController.Instance.OwnGuide(CurrentLevelId))
        {
            GuideController.Instance.TryShowGuide(CurrentLevelId);
        }
    }

    public void CheckGuide(GuideEventType eventType)
    {
        // The event-based variant, used by UseKey with ErrorWordEvent for wrong full boards.
        GuideController.Instance.RegisterPlayController(this);
        if (GuideController.Instance.OwnGuide(eventType))
        {
            GuideController.Instance.TryShowGuide(eventType);
        }
    }

    public void TryFinishCardGuide()
    {
        // Finishes the current guide step, the same call that TryFinishItemGuide makes.
        GuideController.Instance.FinishStepGuide();
    }

    public void ShowHandAnimation()
    {
        // Hand animation show and hide are forwarded to the guide singleton.
        GuideController.Instance.ShowHandAnimation();
    }

    public void HideHandAnimation()
    {
        GuideController.Instance.HideHandAnimation();
    }

    void TryFinishItemGuide()
    {
        GuideController.Instance.FinishStepGuide();
    }

    void TryChangeGuideConfigWordId()
    {
        // Applies only when the frontier level is the guide's configured level and a guide exists
        // for it. The answer's keyboard indices come from GetLevelData, which returns the frontier
        // controller only when CurrentLevelId equals maxLevelId.
        if (maxLevelId == GuideController.Instance.NeedChangeConfigLevelId && GuideController.Instance.OwnGuide(maxLevelId))
        {
            LevelController levelController = GetLevelData();
            List<int> targetKeyboards = levelController.GetAnswerKeyboardArray();
            GuideController.Instance.ChangeConfig(targetKeyboards);
        }
    }

    #endregion

    /// <summary>
    /// The number of consecutive wrong full boards before UseKey shows the turntable. At 1 or less,
    /// every such failure shows it.
    /// </summary>
    public int rvTurntableTimes = 2;


    #region other
    //获取主题包+答案长度
    private string GetTheme(LevelController now)
    {
        // For example, theme "Fruit" with answer "APPLE" gives "Fruit(5)".
        return now.GetTheme() + "(" + now.GetAnswer().Length + ")";
    }

    /// <summary>
    /// Multiplies every map y coordinate that GetGameLayoutData reports as a chapter or level
    /// position.
    /// </summary>
    private int TempMoveValue = 2;

    //SusjectId-->LevelId
    //300001-->1
    private int SubjectIdToLevelId(int SubjectId)
    {
        // Subtracts a fixed offset, e.g. 300012 → 12. Any SubjectId at or below the offset gives
        // an id of 0 or less.
        return SubjectId - 300000;
    }

    #endregion
}
