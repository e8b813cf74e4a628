/*
 * Drives a step-by-step tutorial overlay. It loads guide steps from a per-app JSON resource and
 * groups them by target level or by event type, then shows the first unfinished step of a group
 * through a registered GuideUIController. Scene cells register themselves in allGuideItem only
 * while an unfinished step still highlights them, and ShowNextGuide waits in a coroutine until the
 * UI controller and each needed cell have registered. Finishing a step marks it done, drops cells
 * no unfinished step needs, and either starts the next unfinished step of the same group or closes
 * the guide, sending tutorial analytics at the lowest and highest guided levels. Finish states
 * round-trip through a JSON save string. Init must run first, because it loads the config and
 * builds the cell-state map that registration checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using BrivaRix.Analytics;
using BrivaRix.UIFramework;
using SelbeRix.Analytics;
using SelbeRix.App;
using SelbeRix.BigLambda;
using SelbeRix.Utils;
using UnityEngine;
using Newtonsoft.Json;
using SelbeRix.Ads.CP;


public class GuideController : Singleton<GuideController>
{
    /// <summary>
    /// Text used as the single talk value of ExtraEvent steps; it is read when the step is
    /// displayed, so set it through TempExtraInfo before that.
    /// </summary>
    private string TempExtraStr = string.Empty;
    /// <summary>
    /// Set once ShowNextGuide has displayed a step and cleared by CloseGuide; the finish and
    /// hand-animation methods do nothing while it is false.
    /// </summary>
    public bool NowIsGuiding;
    /// <summary>
    /// Set by RegisterGuideUIController; ShowNextGuide polls every 0.2 s until it is non-null.
    /// </summary>
    private GuideUIController uiController;

    /// <summary>
    /// Supplies BannerType and bannerHeight to every ShowGuide call, so it must be registered
    /// before any step is displayed.
    /// </summary>
    private PlayController tempPlayController;
    /// <summary>
    /// The level whose steps ChangeConfig rewrites.
    /// </summary>
    public int NeedChangeConfigLevelId = 1;
    /// <summary>
    /// The step currently on screen; FinishNowGuideInfo marks this object finished in place, which
    /// also updates the list that holds it.
    /// </summary>
    private GameGuideInfo nowShowGuide;


    /// <summary>
    /// LevelEvent steps grouped by TargetLevelId. Within a list, the first step whose FinishState
    /// is false is the next one shown.
    /// </summary>
    private Dictionary<int, List<GameGuideInfo>> levelGuideInfo = new Dictionary<int, List<GameGuideInfo>>();

    /// <summary>
    /// ErrorWordEvent and ExtraEvent steps grouped by type. LoadConfig stores no other event type
    /// here.
    /// </summary>
    private Dictionary<GuideEventType, List<GameGuideInfo>> eventGuideInfo = new Dictionary<GuideEventType, List<GameGuideInfo>>();


    /// <summary>
    /// Registered scene cells keyed by GuideId. ShowNextGuide waits on this map for each
    /// highlighted cell id, and RemoveUsedGuideItem prunes it.
    /// </summary>
    private Dictionary<int, GuideCellController> allGuideItem = new Dictionary<int, GuideCellController>();
    /// <summary>
    /// One flag per cell id named in any step's MoveLayerCellId. The flag is true only when every
    /// step that names the cell is finished.
    /// </summary>
    private Dictionary<int, bool> allGuideCellState = new Dictionary<int, bool>();
    /// <summary>
    /// The bounds start inverted so that the first LevelEvent step overwrites them: levels 3, 7, 5
    /// give min 3 and max 7. With no level steps they stay at 1000 and 1.
    /// </summary>
    private int minGuideLevel = 1000;
    private int maxGuideLevel = 1;

    /// <summary>
    /// Used only when GetSaveData writes the save string. With Auto, Json.NET writes type names
    /// only where a value's runtime type differs from its declared type.
    /// </summary>
    private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings()
    {
        TypeNameHandling = TypeNameHandling.Auto
    };

    public string TempExtraInfo
    {
        get { return TempExtraStr; }
        set { TempExtraStr = value; }
    }

    /// <summary>
    /// Order matters: the cell-state map is built from the loaded steps, and RegisterInGuideArray
    /// rejects every cell until that map has entries.
    /// </summary>
    public void Init()
    {
        LoadConfig();
        RebuildAllGuideCellState();
        ShowGuideWindow();
    }

    public void SetScale(float scale)
    {
        if (uiController != null)
            uiController.SetScale(scale);
    }



    /// <summary>
    ///     加载游戏引导数据配置
    /// </summary>
    private void LoadConfig()
    {
        // The asset named with AppService.AppId must exist under Resources, because its text is
        // read without a null check.
        string dataText =
            ((TextAsset) Resources.Load("GameConifg/GuideConfigInfo_" + AppService.AppId, typeof(TextAsset))).
                text;
        // The JSON is an object keyed by step id. The key is copied into ID below.
        var baseInfo =
            JsonConvert.DeserializeObject<Dictionary<int, ConfigDataNameSpace.GuideConfigInfo>>(dataText);

        using (var ie = baseInfo.GetEnumerator())
            while (ie.MoveNext())
            {
                ConfigDataNameSpace.GuideConfigInfo configData =
                    ie.Current.Value;
                configData.ID = ie.Current.Key;
                var data = new GameGuideInfo();
                data.ID = configData.ID;
                data.TargetLevelId = configData.TargetLevelId;

                // Only LevelEvent steps widen the min/max level range that later triggers the
                // tutorial start and complete analytics.
                if (configData.EventType == (int)GuideEventType.LevelEvent)
                {
                    if (minGuideLevel > data.TargetLevelId)
                        minGuideLevel = data.TargetLevelId;
                    if (maxGuideLevel < data.TargetLevelId)
                        maxGuideLevel = data.TargetLevelId;
                }

                data.PanelPosY = configData.PanelPosY;

                data.TalkInfo = configData.TalkInfo;

                data.CloseButtonInfo = configData.CloseButtonInfo;

                data.HandTargetCellId = configData.HandTargetCellId;
                data.SendMoneyCount = configData.SendMoneyCount;
                data.EventType = (GuideEventType) configData.EventType;


                data.CloseType = (GameGuideInfo.GuideCloseType) configData.CloseType;

                data.FinishState = configData.FinishState == 1;


                // MoveLayerCellId is a '#'-separated list whose empty pieces are skipped, so
                // "3##5#" gives [3, 5]. A non-numeric piece makes Convert.ToInt32 throw and aborts
                // the whole load.
                string[] moveLayerCellIdParts = configData.MoveLayerCellId.Split('#');
                if (moveLayerCellIdParts.Length > 0)
                {
                    data.MoveLayerCellId.Clear();
                    for (int i = 0, iMax = moveLayerCellIdParts.Length; i < iMax; i++)
                        if (!string.IsNullOrEmpty(moveLayerCellIdParts[i]))
                            data.MoveLayerCellId.Add(Convert.ToInt32(moveLayerCellIdParts[i]));
                }

                // Parsed the same way as MoveLayerCellId.
                string[] moveLayerShowCellIdParts = configData.MoveLayerShowCellId.Split('#');
                if (moveLayerShowCellIdParts.Length > 0)
                {
                    data.MoveLayerShowCellId.Clear();
                    for (int i = 0, iMax = moveLayerShowCellIdParts.Length; i < iMax; i++)
                        if (!string.IsNullOrEmpty(moveLayerShowCellIdParts[i]))
                            data.MoveLayerShowCellId.Add(Convert.ToInt32(moveLayerShowCellIdParts[i]));
                }


                // A step with any other EventType value is parsed but not stored, so it is never
                // shown.
                switch (configData.EventType)
                {
                    case (int)GuideEventType.LevelEvent:
                        // Steps of one level are appended in the order the config is read, and
                        // that order decides which unfinished step shows next.
                        if (levelGuideInfo.ContainsKey(configData.TargetLevelId))
                            levelGuideInfo[configData.TargetLevelId].Add(data);
                        else
                            levelGuideInfo.Add(configData.TargetLevelId, new List<GameGuideInfo> {data});
                        break;
                    case (int)GuideEventType.ErrorWordEvent:
                    case (int)GuideEventType.ExtraEvent:
                        var tempEventType = (GuideEventType) configData.EventType;

                        if (eventGuideInfo.ContainsKey(tempEventType))
                            eventGuideInfo[tempEventType].Add(data);
                        else
                            eventGuideInfo.Add(tempEventType, new List<GameGuideInfo> {data});
                        break;
                    default:
                        break;
                }
            }
    }


    /// <summary>
    /// Replaces every step after the first one of level NeedChangeConfigLevelId with one step per
    /// entry in keyboardIds, all cloned from the second configured step. That level must have at
    /// least two steps, or indexing [1] throws.
    /// </summary>
    public void ChangeConfig(List<int> keyboardIds)
    {
        if (levelGuideInfo.ContainsKey(NeedChangeConfigLevelId))
        {
            var tempList = new List<GameGuideInfo>();

            var tempInfo = levelGuideInfo[NeedChangeConfigLevelId];

            // The first step is kept as the same object, including its current finish state.
            tempList.Add(tempInfo[0]);

            var itemInfo = tempInfo[1];

            for (int i = 0, max = keyboardIds.Count; i < max; i++)
            {
                var data = new GameGuideInfo();
                // The clones are numbered 1..n regardless of the ids in the config.
                data.ID = i + 1;
                data.TargetLevelId = itemInfo.TargetLevelId;
                data.EventType = itemInfo.EventType;

                data.CloseType = itemInfo.CloseType;

                data.PanelPosY = itemInfo.PanelPosY;

                data.TalkInfo = itemInfo.TalkInfo;

                data.CloseButtonInfo = itemInfo.CloseButtonInfo;

                data.SendMoneyCount = itemInfo.SendMoneyCount;


                // Clones always start unfinished, even if the template step was already finished.
                data.FinishState = false;

                data.TalkInfoValue = null;

                // Each new step highlights its own cell plus fixed ids 100, 200, ... one per
                // entry; for keyboardIds = [5, 9] that is [5, 100, 200] and [9, 100, 200].
                data.MoveLayerCellId = new List<int>() {keyboardIds[i]};
                for (int j = 0; j < max; j++)
                    data.MoveLayerCellId.Add(100 + j * 100);
                data.HandTargetCellId = keyboardIds[i];

                tempList.Add(data);
            }

            levelGuideInfo[NeedChangeConfigLevelId] = tempList;

            // The rebuild adds the new cell ids to allGuideCellState. Without it,
            // RegisterInGuideArray would reject cells for those ids.
            RebuildAllGuideCellState();
        }
    }

    /// <summary>
    ///     注册引导控制器
    /// </summary>
    public void RegisterGuideUIController(GuideUIController tempUIController)
    {
        // A null argument is ignored and the earlier controller is kept.
        if (tempUIController != null) uiController = tempUIController;
    }

    public void ShowGuideWindow()
    {
        // Takes the GuideLayer prefab from the object pool and parents it under the scene object
        // named "Guide". It then resets position and scale and copies the parent's sizeDelta so
        // the layer matches that rect.
        GameObject uiRoot = GameObjectPoolManager.GetObj("UIPrefabs/GuideUI/GuideLayer");
        RectTransform guideLayerRect = uiRoot.transform as RectTransform;
        guideLayerRect.SetParent(GameObject.Find("Guide").transform);
        guideLayerRect.transform.localPosition = Vector3.zero;
        guideLayerRect.transform.localScale = Vector3.one;
        guideLayerRect.sizeDelta = (guideLayerRect.parent as RectTransform).sizeDelta;
    }

    /// <summary>
    ///     加载需要记录的引导点位元素
    /// </summary>
    public void RegisterInGuideArray(GuideCellController item)
    {
        // A cell is accepted only if its GuideId appears in allGuideCellState with false, meaning
        // some unfinished step highlights it. Registering the same GuideId again replaces the
        // earlier cell.
        if (item != null && item.gameObject != null && allGuideCellState.ContainsKey(item.GuideId) &&
            !allGuideCellState[item.GuideId])
        {
            if (allGuideItem.ContainsKey(item.GuideId)) allGuideItem[item.GuideId] = item;
            else
                allGuideItem.Add(item.GuideId, item);
        }
    }

    public void RegisterPlayController(PlayController playController)
    {
        tempPlayController = playController;
    }

    /// <summary>
    /// Starts the first unfinished step of the level, if any. The coroutine runs on
    /// PlayViewController, so it lives as long as that object does.
    /// </summary>
    public void TryShowGuide(int levelId)
    {
        GameGuideInfo nextInfo = GetNextGuideInfo(levelId);
        if (nextInfo != null)
        {
            MonoSingleton<PlayViewController>.Instance.StartCoroutine(ShowNextGuide(nextInfo));
        }
    }

    /// <summary>
    /// Same as the level overload, looking in the event groups instead.
    /// </summary>
    public void TryShowGuide(GuideEventType eventType)
    {
        GameGuideInfo nextInfo = GetNextGuideInfo(eventType);
        if (nextInfo != null)
        {
            MonoSingleton<PlayViewController>.Instance.StartCoroutine(ShowNextGuide(nextInfo));
        }
    }

    /// <summary>
    ///     加载引导
    /// </summary>
    private IEnumerator ShowNextGuide(GameGuideInfo next)
    {
        // Unity's overloaded == treats a destroyed object as null, so a controller whose object
        // was destroyed also makes the guide window open again.
        if (uiController == null || uiController.gameObject == null)
        {
            MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetGuideUIWindowData());
        }

        // Waits without a timeout until a controller registers through RegisterGuideUIController.
        while (uiController == null)
        {
            yield return Yielders.GetWaitForSeconds(0.2f);
        }

        if (next != null && uiController != null)
        {
            nowShowGuide = next;

            var tempGuideCellItem =
                new List<GuideCellController>();

            // Card steps get their cells from PlayViewController by id rather than from the
            // registered cell map.
            if (nowShowGuide.CloseType == GameGuideInfo.GuideCloseType.Card)
            {
                tempGuideCellItem = MonoSingleton<PlayViewController>.Instance.GetMoveLayerCard(
                    nowShowGuide.MoveLayerCellId);
            }
            else
            {
                int i = 0, iMax = nowShowGuide.MoveLayerCellId.Count;
                while (i < iMax)
                {
                    var cellId = nowShowGuide.MoveLayerCellId[i];
                    // An id of -1 marks a slot with no cell. For any other id the coroutine waits,
                    // with no timeout, until a cell with that GuideId registers; an entry whose
                    // object was destroyed is skipped.
                    if (cellId != -1)
                    {
                        while (!allGuideItem.ContainsKey(cellId))
                        {
                            yield return Yielders.GetWaitForSeconds(0.2f);
                        }

                        if (allGuideItem[cellId] != null)
                            tempGuideCellItem.Add(allGuideItem[cellId]);
                    }

                    i++;
                }
            }


            // From this point FinishStepGuide and the hand-animation calls take effect.
            NowIsGuiding = true;

            if (nowShowGuide != null)
            {
                if (nowShowGuide.CloseType == GameGuideInfo.GuideCloseType.Card)
                {
                    nowShowGuide = SetGuideInfoPanelText(nowShowGuide, tempGuideCellItem);
                    uiController.ShowGuide(nowShowGuide, tempGuideCellItem, tempPlayController.BannerType,
                        tempPlayController.bannerHeight);
                }
                else if (nowShowGuide.EventType == GuideEventType.ExtraEvent)
                {
                    // Overwrites the step's talk values with the current TempExtraInfo each time
                    // the step is shown.
                    nowShowGuide.TalkInfoValue = new string[1] {TempExtraStr};
                    uiController.ShowGuide(nowShowGuide, tempGuideCellItem, tempPlayController.BannerType,
                        tempPlayController.bannerHeight);
                }
                else
                {
                    uiController.ShowGuide(nowShowGuide, tempGuideCellItem, tempPlayController.BannerType,
                        tempPlayController.bannerHeight);
                }
            }
        }
    }

    private GameGuideInfo SetGuideInfoPanelText(GameGuideInfo guideInfo,
        List<GuideCellController> tempGuideCellItem)
    {
        GetStringValueNumber(guideInfo.TalkInfo);

        return guideInfo;
    }


    /// <summary>
    /// Counts how many of the placeholders {0}, {1}, ... up to index Length/3 - 1 appear in the
    /// text. For "a{0}b{1}" the length is 8, so {0} and {1} are checked and the result is 2.
    /// </summary>
    private int GetStringValueNumber(string info)
    {
        var count = 0;

        int max = info.Length / 3, i = 0;
        while (i < max)
        {
            var tempStr = "{" + i + "}";
            if (info.Contains(tempStr))
                count++;
            i++;
        }

        return count;
    }


    /// <summary>
    /// Finishes the step on screen and moves on within its group. It clears the UI move layer,
    /// marks nowShowGuide finished, then rebuilds the cell map and drops cells that no unfinished
    /// step needs. Finally it looks up the next unfinished step of the same level or event type.
    /// </summary>
    public void FinishStepGuide()
    {
        if (NowIsGuiding == false)
        {
            return;
        }

        if (uiController == null)
        {
            return;
        }

        // Clears the previous step's highlighted cells before the next step draws its own.
        uiController.CleanMoveLayer();

        FinishNowGuideInfo();
        RemoveUsedGuideItem();

        GameGuideInfo nextInfo = null;
        if (nowShowGuide != null)
        {
            switch (nowShowGuide.EventType)
            {
                case GuideEventType.LevelEvent:
                    nextInfo = GetNextGuideInfo(nowShowGuide.TargetLevelId);
                    break;
                case GuideEventType.ExtraEvent:
                    nextInfo = GetNextGuideInfo(GuideEventType.ExtraEvent);
                    break;
                case GuideEventType.ErrorWordEvent:
                    nextInfo = GetNextGuideInfo(GuideEventType.ErrorWordEvent);
                    break;
            }

            // When a level's steps run out, tutorial start is reported if this is the lowest
            // guided level and tutorial complete if it is the highest. With only one guided level,
            // both are reported.
            if (nextInfo == null)
            {
                if (nowShowGuide != null && nowShowGuide.EventType == GuideEventType.LevelEvent)
                {
                    if (nowShowGuide.TargetLevelId == minGuideLevel)
                    {
                        GTAController.GTAStartTutorial();
                    }

                    if (nowShowGuide.TargetLevelId == maxGuideLevel)
                    {
                        GTAController.GTACompleteTutorial();
                    }
                }

                CloseGuide();
            }


            else
                uiController.StartCoroutine(ShowNextGuide(nextInfo));
        }
    }

    /// <summary>
    ///     进行下一步引导
    /// </summary>
    public void FinishStepGuide(GameGuideInfo tempGuideInfo)
    {
        if (NowIsGuiding == false) return;

        FinishNowGuideInfo();
        RemoveUsedGuideItem();

        GameGuideInfo nextInfo = null;
        if (tempGuideInfo != null)
        {
            switch (tempGuideInfo.EventType)
            {
                case GuideEventType.LevelEvent:
                    nextInfo = GetNextGuideInfo(tempGuideInfo.TargetLevelId);
                    break;
                case GuideEventType.ExtraEvent:
                    nextInfo = GetNextGuideInfo(GuideEventType.ExtraEvent);
                    break;
                case GuideEventType.ErrorWordEvent:
                    nextInfo = GetNextGuideInfo(GuideEventType.ErrorWordEvent);
                    break;
            }

            if (nextInfo == null)
            {
                if (nowShowGuide != null && nowShowGuide.EventType == GuideEventType.LevelEvent)
                {
                    if (nowShowGuide.TargetLevelId == minGuideLevel)
                    {
                        GTAController.GTAStartTutorial();
                    }

                    if (nowShowGuide.TargetLevelId == maxGuideLevel)
                    {
                        GTAController.GTACompleteTutorial();
                    }
                }

                CloseGuide();
            }
            else
                MonoSingleton<PlayViewController>.Instance.StartCoroutine(ShowNextGuide(nextInfo));
        }
    }

    /// <summary>
    ///     关闭引导
    /// </summary>
    public void CloseGuide()
    {
        // State is reset even without a UI controller, so later finish calls are ignored.
        if (uiController != null)
            uiController.CloseGuide();
        nowShowGuide = null;
        NowIsGuiding = false;
    }

    /// <summary>
    ///     显示Hand动画
    /// </summary>
    public void ShowHandAnimation()
    {
        if (NowIsGuiding == false) return;

        if (uiController == null) return;
        uiController.ShowHand();
    }

    /// <summary>
    ///     关闭手指动画
    /// </summary>
    public void HideHandAnimation()
    {
        if (NowIsGuiding == false) return;

        if (uiController == null) return;
        uiController.StopHand();
    }


    /// <summary>
    ///     根据关卡ID来判断是否需要进行新手引导
    /// </summary>
    public bool OwnGuide(int levelId)
    {
        // True when the level has at least one unfinished step. Unknown levels, null lists and
        // empty lists give false.
        var tempResult = false;
        if (levelGuideInfo.ContainsKey(levelId) && levelGuideInfo[levelId] != null)
            tempResult = GuideArrayFinished(levelGuideInfo[levelId]) == false;

        return tempResult;
    }

    public bool OwnGuide(GuideEventType eventType)
    {
        var tempResult = false;
        if (eventGuideInfo.ContainsKey(eventType) && eventGuideInfo[eventType] != null)
            tempResult = GuideArrayFinished(eventGuideInfo[eventType]) == false;

        return tempResult;
    }

    public int GetCanvasLayer()
    {
        if (uiController != null)
            return uiController.GetCanvasLayer();

        return 1000;
    }


    /// <summary>
    /// Writes one entry per group, using the level id or the GuideEventType's int value as the
    /// entry id. The flag reflects only the group's first step, so a level with steps [finished,
    /// unfinished] saves 1, and one with [unfinished, finished] saves 0.
    /// </summary>
    public string GetSaveData()
    {
        var saveDataInfo = new SaveData();

        using (var ie = levelGuideInfo.GetEnumerator())
            while (ie.MoveNext())
            {
                List<GameGuideInfo> tempList = ie.Current.Value;
                var tempData = new CellData();
                tempData.Id = ie.Current.Key;
                tempData.FinishState = SvaeDataUseGuideArrayFinishState(tempList);
                saveDataInfo.LevelSaveData.Add(tempData);
            }


        using (var ie = eventGuideInfo.GetEnumerator())
            while (ie.MoveNext())
            {
                List<GameGuideInfo> tempList = ie.Current.Value;
                var tempData = new CellData();
                tempData.Id = (int) ie.Current.Key;
                tempData.FinishState = SvaeDataUseGuideArrayFinishState(tempList);
                saveDataInfo.EventSaveData.Add(tempData);
            }


        return JsonConvert.SerializeObject(saveDataInfo, tempJsonSerializerSettings);
    }

    /// <summary>
    /// Applies each saved flag to every step of the matching group, and ignores ids that are not in
    /// the loaded config, so it only has an effect after Init. If parsing or applying throws, the
    /// exception is logged and false is returned; groups updated before the throw keep their new
    /// state.
    /// </summary>
    public bool SetSaveData(string info)
    {
        var tempResult = false;
        SaveData tempSaveData = null;
        try
        {
            tempSaveData = JsonConvert.DeserializeObject<SaveData>(info);
            int i = 0, iMax = tempSaveData.LevelSaveData.Count;
            while (i < iMax)
            {
                CellData baseInfo = tempSaveData.LevelSaveData[i];
                if (levelGuideInfo.ContainsKey(baseInfo.Id))
                    levelGuideInfo[baseInfo.Id] =
                        SetGuideArrayFinishState(levelGuideInfo[baseInfo.Id], baseInfo.FinishState == 1);
                i++;
            }

            i = 0;
            iMax = tempSaveData.EventSaveData.Count;
            while (i < iMax)
            {
                CellData baseInfo = tempSaveData.EventSaveData[i];
                var eventType = (GuideEventType) baseInfo.Id;
                if (eventGuideInfo.ContainsKey(eventType))
                    eventGuideInfo[eventType] =
                        SetGuideArrayFinishState(eventGuideInfo[eventType], baseInfo.FinishState == 1);

                i++;
            }

            tempResult = true;
        }
        catch (Exception tempE)
        {
            Debug.Log(tempE);
        }

        return tempResult;
    }

    #region GuideConfig Control ------ Analysis Guide Config

    /// <summary>
    ///     判断传入的引导数组是否已经全部完成
    /// </summary>
    private bool GuideArrayFinished(List<GameGuideInfo> checkGuideArray)
    {
        return GetUnFinishInfoInGuideArray(checkGuideArray) == null;
    }

    /// <summary>
    ///     获取传入的引导数组中没有完成的引导
    /// </summary>
    private GameGuideInfo GetUnFinishInfoInGuideArray(List<GameGuideInfo> checkGuideArray)
    {
        // Returns the first step in list order whose FinishState is false. A null list, an empty
        // list or a fully finished list gives null.
        GameGuideInfo tempInfo = null;
        if (checkGuideArray != null)
        {
            int i = 0, max = checkGuideArray.Count;
            while (i < max)
            {
                if (checkGuideArray[i].FinishState == false)
                {
                    tempInfo = checkGuideArray[i];
                    break;
                }

                i++;
            }
        }

        return tempInfo;
    }

    /// <summary>
    ///     完成当前引导
    /// </summary>
    private void FinishNowGuideInfo()
    {
        // Does nothing when no step is on screen.
        if (nowShowGuide != null)
            nowShowGuide.FinishState = true;
    }


    /// <summary>
    /// An unknown level gives null, which callers treat as nothing left to show.
    /// </summary>
    private GameGuideInfo GetNextGuideInfo(int levelId)
    {
        GameGuideInfo tempInfo = null;
        if (levelGuideInfo.ContainsKey(levelId))
        {
            tempInfo = GetUnFinishInfoInGuideArray(levelGuideInfo[levelId]);
        }

        return tempInfo;
    }

    private GameGuideInfo GetNextGuideInfo(GuideEventType type)
    {
        GameGuideInfo tempInfo = null;
        if (eventGuideInfo.ContainsKey(type))
        {
            tempInfo = GetUnFinishInfoInGuideArray(eventGuideInfo[type]);
        }

        return tempInfo;
    }

    /// <summary>
    /// Rebuilds the state map first so the step just finished is counted. It then removes every
    /// registered cell whose id is now fully finished; cells still named by another unfinished step
    /// stay registered.
    /// </summary>
    private void RemoveUsedGuideItem()
    {
        RebuildAllGuideCellState();

        using (var ie = allGuideCellState.GetEnumerator())
            while (ie.MoveNext())
            {
                var state = ie.Current.Value;
                if (state == true)
                {
                    var index = ie.Current.Key;
                    if (allGuideItem.ContainsKey(index))
                        allGuideItem.Remove(index);
                }
            }
    }

    /// <summary>
    /// Recomputes every cell flag from scratch. A cell starts with the finish state of the first
    /// step naming it and turns false if any step naming it is unfinished. Cell 5 named by one
    /// finished step and one unfinished step therefore ends false.
    /// </summary>
    private void RebuildAllGuideCellState()
    {
        allGuideCellState.Clear();

        using (var ie = levelGuideInfo.GetEnumerator())
            while (ie.MoveNext())
            {
                var tempInfoValues = ie.Current.Value;
                if (tempInfoValues != null)
                {
                    int i = 0, iMax = tempInfoValues.Count;
                    while (i < iMax)
                    {
                        var tempInfo = tempInfoValues[i];
                        if (tempInfo != null)
                        {
                            int j = 0, jMax = tempInfo.MoveLayerCellId.Count;
                            while (j < jMax)
                            {
                                var tempId = tempInfo.MoveLayerCellId[j];
                                if (allGuideCellState.ContainsKey(tempId))
                                {
                                    if (tempInfo.FinishState == false)
                                        allGuideCellState[tempId] = false;
                                }
                                else
                                {
                                    allGuideCellState.Add(tempId, tempInfo.FinishState);
                                }

                                j++;
                            }
                        }

                        i++;
                    }
                }
            }

        // The event steps go through the same pass, so a cell shared by a level step and an event
        // step is true only if both are finished.
        using (var ie = eventGuideInfo.GetEnumerator())
            while (ie.MoveNext())
            {
                var tempInfoValues = ie.Current.Value;
                if (tempInfoValues != null)
                {
                    int i = 0, iMax = tempInfoValues.Count;
                    while (i < iMax)
                    {
                        var tempInfo = tempInfoValues[i];
                        if (tempInfo != null)
                        {
                            int j = 0, jMax = tempInfo.MoveLayerCellId.Count;
                            while (j < jMax)
                            {
                                var tempId = tempInfo.MoveLayerCellId[j];
                                if (allGuideCellState.ContainsKey(tempId))
                                {
                                    if (tempInfo.FinishState == false)
                                        allGuideCellState[tempId] = false;
                                }
                                else
                                {
                                    allGuideCellState.Add(tempId, tempInfo.FinishState);
                                }

                                j++;
                            }
                        }

                        i++;
                    }
                }
            }
    }

    /// <summary>
    /// Sets every step in the list to the same state and returns the same list object. For a level
    /// list at the lowest or highest guided level, it also schedules the tutorial start or complete
    /// analytics call 10 seconds later through TimeUpdateMgr, whichever state was applied.
    /// Exceptions from those calls are swallowed.
    /// </summary>
    private List<GameGuideInfo> SetGuideArrayFinishState(List<GameGuideInfo> checkGuideArray, bool state)
    {
        if (checkGuideArray != null && checkGuideArray.Count > 0)
        {
            var tempInfo = checkGuideArray[0];
            int i = 0, iMax = checkGuideArray.Count;
            while (i < iMax)
            {
                checkGuideArray[i].FinishState = state;
                i++;
            }

            if (tempInfo != null && tempInfo.EventType == GuideEventType.LevelEvent)
            {
                if (tempInfo.TargetLevelId == minGuideLevel)
                {
                    MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(10f, () =>
                    {
                        try
                        {
                            GTAController.GTAStartTutorial();

                        }
                        catch
                        {
                        }
                    });
                }
                if (tempInfo.TargetLevelId == maxGuideLevel)
                {
                    MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(10f, () =>
                    {
                        try
                        {
                            GTAController.GTACompleteTutorial();

                        }
                        catch
                        {
                        }
                    });
                }

            }
        }

        return checkGuideArray;
    }

    /// <summary>
    /// Reads only the first step: 1 when it is finished, otherwise 0. A null or empty list gives 0.
    /// </summary>
    private int SvaeDataUseGuideArrayFinishState(List<GameGuideInfo> checkGuideArray)
    {
        var tempInfo = 0;
        if (checkGuideArray != null && checkGuideArray.Count > 0)
            if (checkGuideArray[0].FinishState)
                tempInfo = 1;
        return tempInfo;
    }

    #endregion


    /// <summary>
    /// JSON shape of one saved group. Id is a level id or a GuideEventType value, and FinishState
    /// is 1 or 0.
    /// </summary>
    private class CellData
    {
        public int Id;
        public int FinishState;
    }

    /// <summary>
    /// Root object of the save string. Both lists start empty so GetSaveData can append to them
    /// directly.
    /// </summary>
    private class SaveData
    {
        public List<CellData> LevelSaveData = new List<CellData>();

        public List<CellData> EventSaveData = new List<CellData>();
    }
}



/// <summary>
/// One tutorial step, either built from config by LoadConfig or cloned by ChangeConfig. Its
/// FinishState is changed in place as the player progresses.
/// </summary>
public class GameGuideInfo
{
    /// <summary>
    /// Card changes how ShowNextGuide gathers cells and prepares text. Every value is also passed
    /// on to the UI with the step.
    /// </summary>
    public enum GuideCloseType
    {
        Card,
        Play,
        CloseButton,
        AllHide
    }

    public int ID;
    public int TargetLevelId;
    public GuideEventType EventType;
    public GuideCloseType CloseType;
    public int PanelPosY;
    public string TalkInfo;
    public string CloseButtonInfo;
    /// <summary>
    /// Ids of the cells this step highlights. Entries of -1 are skipped when cells are gathered,
    /// and the other ids feed allGuideCellState.
    /// </summary>
    public List<int> MoveLayerCellId;
    public List<int> MoveLayerShowCellId;

    public int HandTargetCellId;
    public int SendMoneyCount;
    public bool FinishState;
    /// <summary>
    /// Set only for ExtraEvent steps when they are displayed, and null in ChangeConfig's clones.
    /// </summary>
    public string[] TalkInfoValue;

    /// <summary>
    /// The lists start non-null so that LoadConfig and ChangeConfig can Clear or Add without
    /// checks.
    /// </summary>
    public GameGuideInfo()
    {
        ID = 0;
        TargetLevelId = 1;
        EventType = GuideEventType.LevelEvent;
        CloseType = GuideCloseType.AllHide;
        PanelPosY = 0;
        TalkInfo = string.Empty;
        CloseButtonInfo = string.Empty;
        MoveLayerCellId = new List<int>();
        MoveLayerShowCellId = new List<int>();
        HandTargetCellId = 0;
        SendMoneyCount = 0;
        FinishState = false;
        TalkInfoValue = null;
    }
}
