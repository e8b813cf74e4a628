/*
 * Turns JSON level configuration from Unity Resources into LevelData records keyed by level id,
 * and checks submitted answers against them. Init must run first. It creates the shared serializer
 * settings, and then a LoadConfig overload clears the tables, reads a text asset, deserializes it
 * into LevelConfigData entries and hands them to SetLevelData. SetLevelData works out each level's
 * end cell from its start, direction and answer length, and builds its keyboard letters through
 * GetKeyboard and the list helpers. Other classes read levelInfo through the lazily created
 * Instance.
 */
using BrivaRix.CallaVik.ClimberPlaySDK.Data;
using SelbeRix.App;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.CallaVik.ClimberPlaySDK
{
    /// <summary>
    /// 配置信息管理
    /// </summary>
    public class ConfigMgr
    {
        private static ConfigMgr _instance;
        /// <summary>
        /// Static, so every ConfigMgr shares one settings object; SetJsonSerializerSettings creates
        /// it once.
        /// </summary>
        private static JsonSerializerSettings tempJsonSerializerSettings = null;

        #region 单例
        public ConfigMgr()
        {
        }
        public static ConfigMgr Instance
        {
            get
            {
                // Created on first access. The constructor is public, so a separately constructed
                // ConfigMgr would have its own levelInfo, not this one's.
                if (_instance == null)
                {
                    _instance = new ConfigMgr();
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Chooses the load branch. When true, words and levels are generated and written to disk
        /// instead of read from the PlayData asset; it starts false.
        /// </summary>
        private bool create= false;
        /// <summary>
        /// 全部的词汇
        /// </summary>
        internal List<string> allWord = new List<string>();

        /// <summary>
        /// Filled only on the generation branch; AnalyWord reduces it to the distinct words in
        /// allWord.
        /// </summary>
        private Dictionary<int, ExtraWordDB> wordLibrary = new Dictionary<int, ExtraWordDB>();
        /// <summary>
        /// 所有关卡信息
        /// </summary>
        internal Dictionary<int, Data.LevelData> levelInfo = new Dictionary<int, Data.LevelData>();




        #region 初始化信息
        public void Init()
        {
            // The settings must exist before LoadConfig deserializes. Calling Init again reloads
            // and replaces the earlier tables.
            SetJsonSerializerSettings();
            LoadConfig();
        }

        public void Init(string configPath)
        {
            SetJsonSerializerSettings();
            // configPath goes to Resources.Load unchanged, without the GameConifg/ prefix that
            // GetConfigFile adds.
            LoadConfig(configPath);
        }

        /// <summary>
        /// 检查是否正确
        /// </summary>
        /// <param name="levelId"></param>
        /// <param name="answer"></param>
        /// <returns></returns>
        public bool CheckLevelAnswer(int levelId, string answer)
        {
            bool tempBool = false;
            // An unknown level id yields false. The string == operator is ordinal and
            // case-sensitive, so "Cat" does not match "CAT".
            if (levelInfo.ContainsKey(levelId))
            {
                tempBool = levelInfo[levelId].Answer == answer;
            }

            return tempBool;
        }

        /// <summary>
        /// 加载关卡数据
        /// </summary>
        void LoadConfig()
        {
            // Both tables are emptied first, so a reload never keeps entries from an earlier
            // configuration.
            allWord.Clear();
            levelInfo.Clear();
            if (create)
            {
                wordLibrary = JsonConvert.DeserializeObject<Dictionary<int, ExtraWordDB>>(GetConfigFile("ExtraWordDB"), tempJsonSerializerSettings);
                AnalyWord();
                SetLevelData(GetTestData());
            }
            else
            {
                // The asset name includes AppService.AppId, so each app id reads its own file
                // under GameConifg/. A missing asset yields an empty string.
                string tempJson = GetConfigFile("PlayData_" + AppService.AppId);
                Dictionary<int, LevelConfigData> tempLevelConfigData = JsonConvert.DeserializeObject<Dictionary<int, LevelConfigData>>(tempJson, tempJsonSerializerSettings);
                // SetLevelData returns at once on a null dictionary, so a failed read leaves
                // levelInfo empty.
                SetLevelData(tempLevelConfigData);
            }
        }

        void LoadConfig(string configPath)
        {
            allWord.Clear();
            levelInfo.Clear();
            if (create)
            {
                wordLibrary = JsonConvert.DeserializeObject<Dictionary<int, ExtraWordDB>>(GetConfigFile("ExtraWordDB"), tempJsonSerializerSettings);
                AnalyWord();
                SetLevelData(GetTestData());
            }
            else
            {
                string tempJson =string.Empty;
                TextAsset textAsset = Resources.Load(configPath, typeof(TextAsset)) as TextAsset;
                // A missing asset leaves tempJson empty rather than throwing.
                if (textAsset != null)
                {
                    tempJson = textAsset.text;
                }
                Dictionary<int, LevelConfigData> tempLevelConfigData = JsonConvert.DeserializeObject<Dictionary<int, LevelConfigData>>(tempJson, tempJsonSerializerSettings);
                SetLevelData(tempLevelConfigData);
            }
        }


        /// <summary>
        /// 分析词汇表，获取可用词汇表
        /// </summary>
        void AnalyWord()
        {
            // Keeps each distinct Word once, in the order the dictionary enumerates them, and
            // skips null entries. List.Contains makes this scan grow with the square of the word
            // count.
            allWord.Clear();
            var enumerator = wordLibrary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value != null)
                {
                    if (!allWord.Contains(enumerator.Current.Value.Word))
                    {
                        allWord.Add(enumerator.Current.Value.Word);
                    }
                }
            }
        }

        /// <summary>
        /// 设置关卡信息
        /// </summary>
        /// <param name="levelConfigArray"></param>
        void SetLevelData(Dictionary<int, LevelConfigData> levelConfigArray)
        {
            // A null input returns without clearing, so levelInfo keeps whatever it held.
            if (levelConfigArray == null)
                return;

            levelInfo.Clear();
            var enumerator = levelConfigArray.GetEnumerator();
            while (enumerator.MoveNext())
            {
                LevelConfigData temp = enumerator.Current.Value;
                if (temp != null)
                {
                    LevelData tempLevelData = new LevelData();

                    // The id comes from the dictionary key, not LevelConfigData.LevelId, so an
                    // entry whose key and LevelId differ is stored under its key.
                    tempLevelData.LevelId = enumerator.Current.Key;
                    tempLevelData.ThemeInfo = temp.ThemeInfo;
                    tempLevelData.InitTheme = temp.InitTheme;
                    tempLevelData.Answer = temp.Answer;

                    tempLevelData.BeginPos = new Vector2Int(temp.BeginPosX, temp.BeginPosY);
                    // The raw int is cast to the enum. A value that matches no case below leaves
                    // EndPos at its default zero vector.
                    tempLevelData.Direction = (WordDirection)temp.Direction;
                    tempLevelData.KeyboardList = GetKeyboard(temp);
                    tempLevelData.DefaultLock = enumerator.Current.Value.DefaultLock;
                    // The word fills Answer.Length cells, so the end cell is Length-1 steps from
                    // the start. For example, BeginPos (3,5), ToBottom and "CAT" give EndPos
                    // (3,3).
                    int tempDistance = tempLevelData.Answer.Length - 1;
                    switch (tempLevelData.Direction)
                    {
                        case WordDirection.ToTop:
                            tempLevelData.EndPos = new Vector2Int(tempLevelData.BeginPos.x, tempLevelData.BeginPos.y + tempDistance);
                            break;
                        case WordDirection.ToBottom:
                            tempLevelData.EndPos = new Vector2Int(tempLevelData.BeginPos.x, tempLevelData.BeginPos.y - tempDistance);
                            break;
                        case WordDirection.ToLeft:
                            tempLevelData.EndPos = new Vector2Int(tempLevelData.BeginPos.x - tempDistance, tempLevelData.BeginPos.y);
                            break;
                        case WordDirection.ToRight:
                            tempLevelData.EndPos = new Vector2Int(tempLevelData.BeginPos.x + tempDistance, tempLevelData.BeginPos.y);
                            break;
                        default:
                            break;
                    }

                    // A repeated id replaces the earlier record; Add alone would throw.
                    if (levelInfo.ContainsKey(tempLevelData.LevelId))
                    {
                        levelInfo[tempLevelData.LevelId] = tempLevelData;
                    }
                    else
                    {
                        levelInfo.Add(tempLevelData.LevelId, tempLevelData);
                    }
                }
            }
        }

        /// <summary>
        /// 通过关卡业务数据获取本关卡用到的键盘内容
        /// </summary>
        /// <param name="tempLevelConfigData"></param>
        /// <returns></returns>
        List<string> GetKeyboard(LevelConfigData tempLevelConfigData)
        {
            // Takes one of three sources in priority order: a fixed pin map, a pool of candidate
            // letters, or the answer alone. Only the last two are fitted to KeyboardLen and passed
            // through RandomArray. The pin map keeps its written order and length, so "A|B|C"
            // gives the keys A, B, C.
            List<string> tempWords = new List<string>();

            if (!string.IsNullOrWhiteSpace(tempLevelConfigData.KeyboardPinMap))
            {
                tempWords = SetCharToList(tempWords, tempLevelConfigData.KeyboardPinMap.Replace("|", string.Empty));
            }
            else if (!string.IsNullOrWhiteSpace(tempLevelConfigData.KeyboardCouldWord))
            {
                // Each '|'-separated chunk adds only letters not seen in any chunk so far, so
                // "AB|BC" yields A, B, C.
                string[] tempPinWord = tempLevelConfigData.KeyboardCouldWord.Split('|');
                for (int i = 0, max = tempPinWord.Length; i < max; i++)
                {
                    tempWords = SetCharToListNoRepeat(tempWords, tempPinWord[i]);
                }
                // The answer's letters go into a fresh list with repeats kept, so "BOOK"
                // contributes B, O, O, K.
                tempWords = SetCharToListForLength(SetCharToList(new List<string>(), tempLevelConfigData.Answer), tempWords, tempLevelConfigData.KeyboardLen);
            }
            else
            {
                tempWords = SetCharToListForLength(SetCharToList(new List<string>(), tempLevelConfigData.Answer), new List<string>(), tempLevelConfigData.KeyboardLen);
            }

            return tempWords;
        }

        /// <summary>
        /// Appends each char of word as a one-character string, keeping repeats, and returns the
        /// same list it was given. A null or empty word adds nothing.
        /// </summary>
        List<string> SetCharToList(List<string> arr, string word)
        {
            if (!string.IsNullOrEmpty(word))
            {
                for (int i = 0, iLength = word.Length; i < iLength; i++)
                {
                    string tempChar = word[i].ToString();
                    arr.Add(tempChar);
                }
            }
            return arr;
        }

        /// <summary>
        /// Like SetCharToList, but skips any char already in arr, including chars added earlier in
        /// this same call.
        /// </summary>
        List<string> SetCharToListNoRepeat(List<string> arr, string word)
        {
            if (!string.IsNullOrEmpty(word))
            {
                for (int i = 0, iLength = word.Length; i < iLength; i++)
                {
                    string tempChar = word[i].ToString();
                    if (!arr.Contains(tempChar))
                    {
                        arr.Add(tempChar);
                    }
                }
            }
            return arr;
        }

        /// <summary>
        /// The answer's letters always survive, and candidate letters fill toward length. The list
        /// returned is the answer list itself with the other keys appended.
        /// </summary>
        List<string> SetCharToListForLength(List<string> answer, List<string> arr, int length)
        {
            //去掉重复
            for (int i = arr.Count - 1; i >= 0; i--)
            {
                // Walks backwards so RemoveAt does not shift entries that are still unchecked. Any
                // candidate letter that also occurs in the answer is dropped.
                if (answer.Contains(arr[i]))
                {
                    arr.RemoveAt(i);
                }
            }

            //判断是否键盘容量是否够用
            int tempCount = answer.Count + arr.Count - length;
            // A positive count means there are too many keys. With a 3-letter answer, 4 candidates
            // and length 6 the count is 1, so the first candidate is removed. Answer letters are
            // never removed, so an answer longer than length still gives more keys than length.
            if (tempCount > 0)
            {
                //去掉超过范围的内容
                for (int i = 0; i < tempCount; i++)
                {
                    // Stops removing once the candidates run out, which happens when the answer
                    // alone exceeds length.
                    if (arr.Count > 0)
                        arr.RemoveAt(0);
                }
                arr = ArrayAdd(answer, arr);
            }
            else
            {
                //加载答案
                arr = ArrayAdd(answer, arr);
                //不够的话就补齐
                tempCount = -tempCount;
                // Pads the shortfall. A 3-letter answer, no candidates and length 12 give -9, so 9
                // random keys are added; these may repeat each other or the answer's letters.
                for (int i = 0; i < tempCount; i++)
                {
                    int tempInt = Tool_Compute.GetRandom(65, 91);
                    arr.Add(((char)tempInt).ToString());
                }
            }



            //随机排序
            arr = Tool_Compute.RandomArray(arr);
            return arr;
        }

        /// <summary>
        /// Appends in place and returns arr0 itself, so the caller's first list is changed.
        /// </summary>
        List<string> ArrayAdd(List<string> arr0, List<string> arr1)
        {
            for (int i = 0, iMax = arr1.Count; i < iMax; i++)
            {
                arr0.Add(arr1[i]);
            }
            return arr0;
        }

        /// <summary>
        /// Like ArrayAdd, but skips values already in arr0, including ones it appended earlier in
        /// the same call.
        /// </summary>
        List<string> ArrayAddNoRepeat(List<string> arr0, List<string> arr1)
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

        string GetConfigFile(string tempName)
        {
            string tempJsonConfig = string.Empty;
            // Every name is looked up under the GameConifg/ Resources folder. The method returns
            // the asset's text, or an empty string when no asset is found.
            TextAsset textAsset = Resources.Load("GameConifg/" + tempName, typeof(TextAsset)) as TextAsset;
            if (textAsset != null)
            {
                tempJsonConfig = textAsset.text;
            }
            return tempJsonConfig;
        }
        #endregion
        #region 设置文件序列化的格式
        /// <summary>
        /// 设置文件序列化的格式
        /// </summary>
        static void SetJsonSerializerSettings()
        {
            // Built once and reused by both Init overloads. TypeNameHandling.Auto lets $type
            // entries in the JSON pick concrete types where they differ from the declared type.
            if (tempJsonSerializerSettings == null)
            {
                tempJsonSerializerSettings = new JsonSerializerSettings();
                tempJsonSerializerSettings.TypeNameHandling = TypeNameHandling.Auto;
            }
        }
        #endregion

        #region   模拟数据
        /// <summary>
        /// 模拟配置数据。仅在创建文件时使用
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, LevelConfigData> GetTestData()
        {
            // Levels come from CreateMap.Config. The same dictionary is serialized with the shared
            // settings, written under Application.dataPath, and returned for SetLevelData.
            CreateMap tempCreateMap = new CreateMap();
            Dictionary<int, LevelConfigData> tempConfigs = tempCreateMap.Config();
            Tool_File.WriteText(Application.dataPath + "/BrivaRix/CallaVik/Resources/Climber/Config/WordClimberConfig.json", JsonConvert.SerializeObject(tempConfigs, tempJsonSerializerSettings), false);
            return tempConfigs;
        }

        #endregion

        /// <summary>
        /// 额外加载的词库
        /// </summary>
        private class ExtraWordDB
        {
            /// <summary>
            /// 本地词汇列表Id
            /// </summary>
            public int Id { get; set; }
            /// <summary>
            /// 词汇
            /// </summary>
            public string Word { get; set; }
            public int Coca { get; set; }
        }
    }

}
