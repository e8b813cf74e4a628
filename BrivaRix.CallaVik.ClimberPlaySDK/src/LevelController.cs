/*
 * Runs one level at a time on top of ConfigMgr's levelInfo. Init looks up the level, builds a
 * ClimberPlay for it, and builds finished and unplayed ClimberPlay instances for nearby earlier
 * and later levels. Most public methods forward to the current ClimberPlay, so they need a
 * successful Init first. The map and keyboard getters return element copies. The clue and discard
 * flags live here beside the play state, so GetSaveData and SetSaveData store and restore them
 * together as one JSON string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 控制当前关卡，获取关卡内容等，所有和关卡有关的功能都通过此脚本实现
    /// </summary>
    public class LevelController
    {
        /// <summary>
        /// 当前关卡的游戏内容
        /// </summary>
        private ClimberPlay nowPlayTool = null;
        /// <summary>
        /// 当前关卡的数据
        /// </summary>
        private Data.LevelData tempConfigData = null;
        /// <summary>
        /// 当前关卡之前的关卡，用于开始时展示一部分已解锁关卡
        /// </summary>
        private List<ClimberPlay> beforeLevel = new List<ClimberPlay>();
        /// <summary>
        /// 当前关卡后的关卡
        /// </summary>
        private List<ClimberPlay> afterLevel = new List<ClimberPlay>();

        /// <summary>
        /// 配置文件序列化
        /// </summary>
        private JsonSerializerSettings tempJsonSerializerSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto };

        #region   本关提示状态
        /// <summary>
        /// 是否使用过提示
        /// </summary>
        private bool clued = true;
        /// <summary>
        /// 是否使用过删除多余的字母功能
        /// </summary>
        private bool usedDiscard = false;
        #endregion

        public LevelController ()
        {
        }

        #region 初始化
        /// <summary>
        /// 根据当前的Id初始化关卡数据，此版本只开放根据ID初始化数据的方式。
        /// 此方式默认使用前8、后15的参数加载地图数据信息。
        /// </summary>
        /// <param name="levelId"></param>
        public void Init(int  levelId)
        {
            // Both loops in SetInitData start at 1 and stop before the count, so this loads at
            // most 7 earlier and 14 later levels.
            SetInitData(levelId, 8, 15);
        }


        /// <summary>
        /// 根据当前的Id初始化关卡数据，此版本只开放根据ID初始化数据的方式。
        /// </summary>
        /// <param name="levelId"></param>
        public void Init (int levelId, int roundLevelNumber)
        {
            // Uses the same count on both sides; a value of 5 loads up to 4 levels before and 4
            // after.
            SetInitData(levelId, roundLevelNumber, roundLevelNumber);
        }

        /// <summary>
        /// 根据当前的Id初始化关卡数据，此版本只开放根据ID初始化数据的方式，其中
        /// beforeLevelCount和afterLevelCount 指的是关卡展示前多少关和后多少关。
        /// </summary>
        /// <param name="levelId"></param>
        public void Init(int levelId, int beforeLevelCount, int afterLevelCount)
        {
            SetInitData(levelId, beforeLevelCount, afterLevelCount);
        }


        /// <summary>
        /// 根据当前的Id初始化关卡数据
        /// </summary>
        /// <param name="levelId"></param>
        void SetInitData(int levelId,int beforeLevelNumber,int afterLevelNumber)
        {
            // An unknown id returns without touching the current level, neighbours or flags. The
            // previous level then stays playable, or nowPlayTool stays null if none was loaded.
            if (!ConfigMgr.Instance.levelInfo.ContainsKey(levelId))
                return;

            if (ConfigMgr.Instance.levelInfo.ContainsKey(levelId - 1))
            {
                SetNowLevelInfo(ConfigMgr.Instance.levelInfo[levelId], ConfigMgr.Instance.levelInfo[levelId - 1]);
            }
            else
            {
                SetNowLevelInfo(ConfigMgr.Instance.levelInfo[levelId], null);
            }

            List<Data.LevelData> tempBeforeLevel = new List<Data.LevelData>();
            // Checks ids levelId-1 down to levelId-(beforeLevelNumber-1), skipping missing ids
            // without widening the range. For example, levelId 10 with 8 checks 9 down to 3. A
            // count of 0 or 1 collects nothing.
            for (int i = 1; i < beforeLevelNumber; i++)
            {
                int tempLevelId = levelId-i;
                if (ConfigMgr.Instance.levelInfo.ContainsKey(tempLevelId))
                {
                    tempBeforeLevel.Add(ConfigMgr.Instance.levelInfo[tempLevelId]);
                }
            }
            SetBeforeLevelInfo(tempBeforeLevel);


            List<Data.LevelData> tempAfterLevel = new List<Data.LevelData>();
            // Same for later ids, nearest first: levelId 10 with 15 checks 11 up to 24.
            for (int i = 1; i < afterLevelNumber; i++)
            {
                int tempLevelId = levelId+i;
                if (ConfigMgr.Instance.levelInfo.ContainsKey(tempLevelId))
                {
                    tempAfterLevel.Add(ConfigMgr.Instance.levelInfo[tempLevelId]);
                }
            }
            SetAfterLevelInfo(tempAfterLevel);
        }

        /// <summary>
        /// 设置当前关卡信息
        /// </summary>
        /// <param name="levelConfig"></param>
        void SetNowLevelInfo(Data.LevelData levelConfig, Data.LevelData lastLevelConfig)
        {
            tempConfigData = levelConfig;
            // Both hint flags are reset for each newly loaded level.
            clued = true;
            usedDiscard = false;
            ClimberPlay tempClimberPlay = new ClimberPlay();
            // Stays (-1,-1) when there is no previous level.
            Vector2Int tempVec = Vector2Int.one * -1;
            if (lastLevelConfig != null)
            {
                // Equal x means a vertical word; a one-letter answer also takes this branch. The
                // vector takes this level's x and the previous start's y, otherwise the previous x
                // and this level's y. For example, BeginPos (4,6) vertical after a previous
                // BeginPos (1,2) gives (4,2).
                if (levelConfig.BeginPos.x == levelConfig.EndPos.x)
                {
                    tempVec = new Vector2Int(levelConfig.BeginPos.x, lastLevelConfig.BeginPos.y);
                }
                else
                {
                    tempVec = new Vector2Int(lastLevelConfig.BeginPos.x, levelConfig.BeginPos.y);
                }
            }
           
            tempClimberPlay.Init(levelConfig, tempVec);
            nowPlayTool = tempClimberPlay;
        }

        /// <summary>
        ///设置当前关卡之前的数据。用于游戏加载时，返回已解锁关卡信息时调用。
        /// </summary>
        /// <param name="levelConfigArray"></param>
        void SetBeforeLevelInfo(List<Data.LevelData> levelConfigArray)
        {
            beforeLevel.Clear();
            for (int i = 0,max= levelConfigArray.Count; i < max; i++)
            {
                ClimberPlay tempClimberPlay = new ClimberPlay();
                tempClimberPlay.InitWithFinished(levelConfigArray[i]);
                beforeLevel.Add(tempClimberPlay);
            }
        }

        /// <summary>
        ///设置当前关卡之后的数据。
        /// </summary>
        /// <param name="levelConfigArray"></param>
        void SetAfterLevelInfo(List<Data.LevelData> levelConfigArray)
        {
            afterLevel.Clear();
            for (int i = 0, max = levelConfigArray.Count; i < max; i++)
            {
                ClimberPlay tempClimberPlay = new ClimberPlay();
                tempClimberPlay.InitWithUnPlay(levelConfigArray[i]);
                afterLevel.Add(tempClimberPlay);
            }
        }
        #endregion


        /// <summary>
        /// 获取目标关卡的位置信息
        /// </summary>
        /// <returns></returns>
        public List< Vector2Int> GetTargetLevelPosArray(int targetLevelId)
        {
            // Works from levelInfo for any id, independent of the loaded level. An unknown id
            // gives an empty list.
            List<Vector2Int> retPosArray = new List<Vector2Int>();
            if (!ConfigMgr.Instance.levelInfo.ContainsKey(targetLevelId))
                return retPosArray;
            Data.LevelData tempLevelData = ConfigMgr.Instance.levelInfo[targetLevelId];
            Vector2Int tempOrderVec = Vector2Int.zero;
            switch (tempLevelData.Direction)
            {
                case Data.WordDirection.ToTop:
                    tempOrderVec = Vector2Int.up;
                    break;
                case Data.WordDirection.ToBottom:
                    tempOrderVec = Vector2Int.down;
                    break;
                case Data.WordDirection.ToLeft:
                    tempOrderVec = Vector2Int.left;
                    break;
                case Data.WordDirection.ToRight:
                    tempOrderVec = Vector2Int.right;
                    break;
                default:
                    break;
            }
            Vector2Int tempVec = tempLevelData.BeginPos;
            // Steps one cell from BeginPos until it reaches EndPos, then appends EndPos, so n
            // letters give n cells. For example, (2,3) ToTop with 4 letters yields (2,3), (2,4),
            // (2,5), (2,6). A one-letter word yields only EndPos.
            while (tempVec != tempLevelData.EndPos)
            {
                retPosArray.Add(tempVec);
                tempVec = tempVec + tempOrderVec;
            }
            retPosArray.Add(tempLevelData.EndPos);

            return retPosArray;
        }

        /// <summary>
        /// 获取坐标的中点
        /// </summary>
        /// <returns></returns>
        public Vector2 GetMapCenterNoOffset()
        {
            // Unlike GetMapCenter, a vertical word reports x as 0 rather than its column;
            // horizontal words give the same result in both. Requires a loaded level.
            Vector2 tempRetVec = Vector2.zero;
            switch (tempConfigData.Direction)
            {
                case Data.WordDirection.ToTop:
                case Data.WordDirection.ToBottom:
                    tempRetVec = new Vector2(0, (tempConfigData.BeginPos.y + tempConfigData.EndPos.y) * 0.5f);
                    break;
                case Data.WordDirection.ToLeft:
                case Data.WordDirection.ToRight:
                    tempRetVec = new Vector2((tempConfigData.BeginPos.x + tempConfigData.EndPos.x) * 0.5f, tempConfigData.BeginPos.y);
                    break;
                default:
                    break;
            }
            return tempRetVec;
        }
        
        /// <summary>
        /// 获取坐标的中点
        /// </summary>
        /// <returns></returns>
        public Vector2 GetMapCenter()
        {
            Vector2 tempRetVec = Vector2.zero;
            switch (tempConfigData.Direction)
            {
                case Data.WordDirection.ToTop:
                case Data.WordDirection.ToBottom:
                    // Midpoint of start and end along the word's axis. ToLeft from (5,2) with 4
                    // letters ends at (2,2) and centres at (3.5, 2). An unrecognised direction
                    // returns (0,0).
                    tempRetVec = new Vector2(tempConfigData.BeginPos.x, (tempConfigData.BeginPos.y + tempConfigData.EndPos.y) * 0.5f);
                    break;
                case Data.WordDirection.ToLeft:
                case Data.WordDirection.ToRight:
                    tempRetVec = new Vector2((tempConfigData.BeginPos.x + tempConfigData.EndPos.x) * 0.5f, tempConfigData.BeginPos.y);
                    break;
                default:
                    break;
            }
            return tempRetVec;
        }

        /// <summary>
        /// 获取坐标的中点
        /// </summary>
        /// <returns></returns>
        public static Vector2Int GetMapCenter(int levelId)
        {
            // Returns (-1,-1) for an unknown id.
            if (!ConfigMgr.Instance.levelInfo.ContainsKey(levelId))
                return Vector2Int.one*-1;
            Data.LevelData tempData = ConfigMgr.Instance.levelInfo[levelId];
            Vector2Int tempRetVec = Vector2Int.zero;
            switch (tempData.Direction)
            {
                case Data.WordDirection.ToTop:
                case Data.WordDirection.ToBottom:
                    // FloorToInt keeps the centre on a whole cell by rounding down: (5+2)*0.5 =
                    // 3.5 gives 3, and -1.5 gives -2.
                    tempRetVec = new Vector2Int(tempData.BeginPos.x, Mathf.FloorToInt((tempData.BeginPos.y + tempData.EndPos.y) * 0.5f));
                    break;
                case Data.WordDirection.ToLeft:
                case Data.WordDirection.ToRight:
                    tempRetVec = new Vector2Int(Mathf.FloorToInt((tempData.BeginPos.x + tempData.EndPos.x) * 0.5f), tempData.BeginPos.y);
                    break;
                default:
                    break;
            }
            return tempRetVec;
        }


        /// <summary>
        /// 获取本关地图
        /// </summary>
        /// <returns></returns>
        public List<WordCellData> GetNowLevelMap()
        {
            // Copies each cell, so edits by the caller do not reach the cell objects that
            // ClimberPlay returned.
            return CopyList(nowPlayTool.GetCellMap());
        }

        /// <summary>
        /// 获取本轮游戏地图，返回前后关卡中与当前关卡及彼此不重复的格子信息。
        /// </summary>
        /// <returns></returns>
        public List<WordCellData> GetRoundMap()
        {
            // Seeding the ids with the current level's cells keeps those cells out of the result.
            // Earlier levels are scanned before later ones, so when two cells share an id, the
            // earlier level's cell wins. Null cells are skipped only in the current map.
            List<int> tempIds = new List<int>();
            List<WordCellData> tempNowDataArray = nowPlayTool.GetCellMap();
            for (int i = 0, max = tempNowDataArray.Count; i < max; i++)
            {
                WordCellData tempNowWordCellData = tempNowDataArray[i];
                if (tempNowWordCellData!=null)
                    tempIds.Add(tempNowWordCellData.Id);
            }

            List<WordCellData> tempRetArray = new List<WordCellData>();
            for (int i = 0, iMax = beforeLevel.Count; i < iMax; i++)
            {
                List<WordCellData> tempCellDatas = beforeLevel[i].GetCellMap();
                for (int j = 0, jMax = tempCellDatas.Count; j < jMax; j++)
                {
                    if (!tempIds.Contains(tempCellDatas[j].Id))
                    {
                        tempRetArray.Add(tempCellDatas[j]);
                        tempIds.Add(tempCellDatas[j].Id);
                    }
                }
            }

            for (int i = 0, iMax = afterLevel.Count; i < iMax; i++)
            {
                List<WordCellData> tempCellDatas = afterLevel[i].GetCellMap();
                for (int j = 0, jMax = tempCellDatas.Count; j < jMax; j++)
                {
                    if (!tempIds.Contains(tempCellDatas[j].Id))
                    {
                        tempRetArray.Add(tempCellDatas[j]);
                        tempIds.Add(tempCellDatas[j].Id);
                    }
                }
            }

            return CopyList(tempRetArray);
        }

        /// <summary>
        /// 获取键盘图
        /// </summary>
        /// <returns></returns>
        public List<KeyboardData> GetKeyboardMap()
        {
            // Element copies again, so shuffles or state edits by the caller stay outside
            // ClimberPlay's keys.
            return CopyList( nowPlayTool.GetKeyboardMap());
        }

        #region 外部操作方法
        /// <summary>
        /// 使用键盘输入
        /// </summary>
        /// <returns><c>true</c>, if key was used, <c>false</c> otherwise.</returns>
        /// <param name="keyboardId">Keyboard identifier.</param>
        public bool UseKey(int keyboardId)
        {
            return nowPlayTool.UseKey(keyboardId);
        }

        /// <summary>
        /// 取消已经使用的格子。从此格子取回字母
        /// </summary>
        /// <returns><c>true</c>, if use cell was canceled, <c>false</c> otherwise.</returns>
        /// <param name="CardId">Card identifier.</param>
        public bool CancelUseCell(int CardId)
        {
            return nowPlayTool.UnUsedCell(CardId);
        }
        #endregion


        /// <summary>
        /// 返回此关主题，如果使用过提示则返回包含此词的句子，否则，返回之前的主题
        /// </summary>
        /// <returns>The theme.</returns>
        public string GetTheme()
        {
            string tempStr = string.Empty;
            // Picks ThemeInfo when clued is set, otherwise InitTheme. It reads tempConfigData, so
            // it needs a loaded level.
            if (clued)
            {
                tempStr = tempConfigData.ThemeInfo;
            }
            else
            {
                tempStr = tempConfigData.InitTheme;
            }
            return tempStr;
        }

        public string GetAnswer()
        {
            return nowPlayTool.GetAnswer();
        }

        public List<int> GetAnswerKeyboardArray()
        {
            return nowPlayTool.GetAnswerKeyboardArray();
        }

        public List<string> GetAnswerToList()
        {
            // Wraps the single answer string in a one-element list.
            List<string> tempRetStr = new List<string>();
            tempRetStr.Add(nowPlayTool.GetAnswer());
            return tempRetStr;
        }


        /// <summary>
        /// 按照提示内容，答案是否已经填满
        /// </summary>
        /// <returns><c>true</c>, if full was cell, <c>false</c> otherwise.</returns>
        public bool CellFull()
        {
            return nowPlayTool.CellFull();
        }

        /// <summary>
        /// 判断当前关卡是否完成
        /// </summary>
        /// <returns><c>true</c>, if success state was gamed, <c>false</c> otherwise.</returns>
        public bool GameSuccessState()
        {
            return nowPlayTool.GameFinish();
        }

        /// <summary>
        /// 获取当前关卡的Id
        /// </summary>
        /// <returns>The level identifier.</returns>
        public int GetLevelId()
        {
            // Reads the loaded LevelData, so calling this before a successful Init throws
            // NullReferenceException.
            return tempConfigData.LevelId;
        }


        #region 提示内容
        /// <summary>
        /// 使用提示，之后主题返回包含此词的句子。首次使用时返回true。
        /// </summary>
        public bool Clue()
        {
            bool tempBool = false;
            // Returns true only on the call that changes clued from false to true. Every call made
            // while it is already true returns false.
            if (!clued)
            {
                clued = true;
                tempBool = true;
            }
            return tempBool;
        }

        /// <summary>
        /// 此关是否使用过discard
        /// </summary>
        public bool GetDiscardState()
        {
            return usedDiscard;
        }


        /// <summary>
        /// 帮用户提示一个字母输入
        /// </summary>
        public bool HintAChar()
        {
            return nowPlayTool.HintAChar();
        }

        /// <summary>
        /// 帮用户找到可以丢弃的字母，确认此字母可以丢弃
        /// </summary>
        public bool HintDiscard()
        {
            return nowPlayTool.HintDiscard();
        }

        /// <summary>
        /// 提示可以丢弃的字母
        /// </summary>
        public bool HintDiscardLetters()
        {
            bool tempBool = nowPlayTool.HintDiscardLetter();
            // The discard flag only latches on success; Init for another level or SetSaveData
            // clears it.
            if (tempBool)
            {
                usedDiscard = true;
            }
            return tempBool;
        }

        /// <summary>
        /// 清空输入控件中已经使用的字母
        /// </summary>
        public void CleanInput()
        {
            nowPlayTool.CleanInput();
        }

        /// <summary>
        /// 洗牌，让键盘图更换位置
        /// </summary>
        public void ShuffleKeyboard()
        {
            nowPlayTool.ShuffleKeyboard();
        }
            
        #endregion        

        #region 保存答题信息
        /// <summary>
        /// 获取保存的文件信息
        /// </summary>
        /// <returns></returns>
        public string GetSaveData()
        {
            // Bundles the level id, both flags and ClimberPlay's own save string. The play string
            // is nested as a JSON string value inside the outer object.
            SaveDataInfo tempSaveDataInfo = new SaveDataInfo();
            tempSaveDataInfo.LevelId = GetLevelId();
            tempSaveDataInfo.Clued = this.clued;
            tempSaveDataInfo.SaveData =nowPlayTool.GetSaveData();
            tempSaveDataInfo.usedDiscard = this.usedDiscard;
            return JsonConvert.SerializeObject(tempSaveDataInfo,tempJsonSerializerSettings);
        }

        /// <summary>
        /// 设置保存文件
        /// </summary>
        /// <returns></returns>
        public bool SetSaveData(string data)
        {
            // Reads with default settings and does not compare the stored LevelId with the loaded
            // level, so the matching level must be loaded with Init first. Both flags are
            // overwritten before ClimberPlay restores its state, and the method returns
            // ClimberPlay's result.
            SaveDataInfo tempSaveDataInfo = JsonConvert.DeserializeObject<SaveDataInfo>(data);
            this.clued = tempSaveDataInfo.Clued;
            this.usedDiscard = tempSaveDataInfo.usedDiscard;
            return nowPlayTool.SetSaveData(tempSaveDataInfo.SaveData);
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Appends arr1 to arr0 in place and returns arr0.
        /// </summary>
        private List<T> ArrayAdd<T>(List<T> arr0,  List<T> arr1)
        {
            for (int i = 0, iMax = arr1.Count; i < iMax; i++)
            {
                arr0.Add(arr1[i]);
            }
            return arr0;
        }

        /// <summary>
        /// Skips values already in arr0, including ones appended earlier in the same call; equality
        /// follows List.Contains.
        /// </summary>
        private List<T> ArrayAddNoRepeat<T>(List<T> arr0, List<T> arr1)
        {
            for (int i = 0, iMax = arr1.Count; i < iMax; i++)
            {
                if (!arr0.Contains(arr1[i]))
                {
                    arr0.Add(arr1[i]);
                }
            }
            return arr0;
        }

        /// <summary>
        /// Builds a new list of field-by-field copies via WordCellData.Copy; a null element would
        /// throw here.
        /// </summary>
        private List<WordCellData> CopyList(List<WordCellData> array)
        {
            List<WordCellData> tempList = new List<WordCellData>();
            for (int i = 0, iMax = array.Count; i < iMax; i++)
            {
                tempList.Add(array[i].Copy());
            }
            return tempList;
        }

        private List<KeyboardData> CopyList(List<KeyboardData> array)
        {
            List<KeyboardData> tempList = new List<KeyboardData>();
            for (int i = 0, iMax = array.Count; i < iMax; i++)
            {
                tempList.Add(array[i].Copy());
            }
            return tempList;
        }
        #endregion

        /// <summary>
        /// The field names become the JSON keys written by GetSaveData. Renaming one makes older
        /// save strings load with that field at its default.
        /// </summary>
        public class SaveDataInfo
        {
            /// <summary>
            /// 关卡Id
            /// </summary>
            public int LevelId = 1;
            /// <summary>
            /// 是否使用clue
            /// </summary>
            public bool Clued = false;
            /// <summary>
            /// 是否使用过discard
            /// </summary>
            public bool usedDiscard = false;
            /// <summary>
            /// 输入框架中填入的内容
            /// </summary>
            public string SaveData = string.Empty;
        }
    }


}
