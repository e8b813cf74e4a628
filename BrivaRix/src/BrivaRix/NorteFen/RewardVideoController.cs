/*
 * Init parses four config strings into five counters and three lookup tables, while InitTurntable
 * separately loads the wheel rows from a bundled text table. SetItemOpenLevel then uses those rows
 * to find the highest unlock level among gold and cheat wheel entries, which TurntableItemCanOpen
 * compares against. The per-level wheel count is kept in PlayerPrefs under "TurntableMiniCount".
 * AddShowTurntableCount raises it, LevelFinish resets it, and both save at once. Level-complete
 * video spacing relies on the level id stored by RecordRVPlayTime.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using UnityEngine;
using UnityEngine.Events;

namespace BrivaRix.NorteFen {
    /// <summary>
    /// Holds rewarded-video and prize-wheel settings read from '|'-separated "key_value" strings.
    /// </summary>
    internal sealed class RewardVideoController {

        /// <summary>
        /// Read only by PartRVIsOpen, for MaxLevelId.
        /// </summary>
        private IGameController gameController;

        /// <summary>
        /// Set from key "0" of the RV config; stays 0 when that key never appears.
        /// </summary>
        internal int normalLevelRewardNumber { get; private set; }

        /// <summary>
        /// Set from key "1"; stays 0 when absent.
        /// </summary>
        internal int chapterRewardTimes { get; private set; }

        /// <summary>
        /// Set from key "2"; stays 0 when absent.
        /// </summary>
        internal int upenBoxRvTimesUp { get; private set; }

        /// <summary>
        /// Set from key "3"; stays 0 when absent.
        /// </summary>
        internal int shopEndAddNumber { get; private set; }

        /// <summary>
        /// Set from key "4" and used as the cap in IsCanShowTurntable, so at 0 the wheel never
        /// shows.
        /// </summary>
        internal int turntableCountByLevel { get; private set; }

        /// <summary>
        /// Maps a wheel item id to its multiplier; ids not present fall back to 1 in
        /// TurntableCanAddTimes.
        /// </summary>
        private Dictionary<int, int> TurntableCanAddTimesItemIds = new Dictionary<int, int>();

        /// <summary>
        /// Parts not listed here count as closed in PartRVIsOpen.
        /// </summary>
        private Dictionary<RVPartType, bool> PartRVOpenState = new Dictionary<RVPartType, bool>();

        private Dictionary<ItemIDType, bool> ItemRVOpenState = new Dictionary<ItemIDType, bool>();

        private Dictionary<ItemIDType, int> openLibrary = new Dictionary<ItemIDType, int>();

        /// <summary>
        /// Starts at 1 and only ever rises in SetItemOpenLevel; later calls never lower it.
        /// </summary>
        private int maxOpenLevelId = 1;

        /// <summary>
        /// Per-part minimum level, filled at the end of Init.
        /// </summary>
        private Dictionary<RVPartType, int> partOpenLevelId = new Dictionary<RVPartType, int>();

        /// <summary>
        /// Internal and writable from outside; only AddShowTurntableCount and LevelFinish also
        /// persist it.
        /// </summary>
        internal int curLevelShowTurntableCount;

        /// <summary>
        /// Stays null until InitTurntable runs.
        /// </summary>
        internal List<TurntableItemData> TurntableItemDataList { get; private set; }

        /// <summary>
        /// Each config is skipped when blank, so earlier values stay in place; the win and lose
        /// slots are then locked until level 5.
        /// </summary>
        internal void Init(IGameController gameController, string tempRVConfig, string tempRVTruntableConfig, string tempRVPartEnableConfig, string tempRVItemEnableConfig) {

            this.gameController = gameController;

            // Loaded first so a count from an earlier session still caps the wheel after a
            // restart.
            curLevelShowTurntableCount = PlayerPrefs.GetInt("TurntableMiniCount", 0);

            InitRvInfo(tempRVConfig);

            InitTruntableInfo(tempRVTruntableConfig);

            InitPartEnableInfo(tempRVPartEnableConfig);

            InitItemEnableInfo(tempRVItemEnableConfig);
            // Cleared before Add because Dictionary.Add throws on an existing key, which a second
            // Init would otherwise hit.
            partOpenLevelId.Clear();
            partOpenLevelId.Add(RVPartType.Win, 5);
            partOpenLevelId.Add(RVPartType.Lose, 5);
        }

        /// <summary>
        /// 记录激励视频播放时间，防止时间段内激励视频播放太密集
        /// </summary>
        public void RecordRVPlayTime(int levelID) {
            // Stores a level id, which IsCanPlayLevelCompleteRewardVideo subtracts from the
            // current level.
            PlayerPrefs.SetInt("LevelCompleteRVPlayTime", levelID);
        }

        /// <summary>
        /// 是否可播放激励视频
        /// </summary>
        public bool IsCanPlayLevelCompleteRewardVideo(int nowLevelId,int nowMaxLevelId) {
            int videoPlayTimeID = PlayerPrefs.GetInt("LevelCompleteRVPlayTime", -100);

            // Needs the player to be on the newest level and at least two levels past the last
            // recorded play; the default of -100 allows the first play.
            if (nowLevelId >= nowMaxLevelId && (nowLevelId - videoPlayTimeID > 1)) {
                // For example, a recorded 7 lets level 9 play (9 - 7 = 2) but not level 8.
                return true;
            }
           
            return false;
        }
        public bool IsCanPlayLastLevelCompleteRewardVideo(int nowLevelId, int nowMaxLevelId)
        {
            // Only checks that the player is on the newest level; no spacing from the recorded
            // play applies here.
            if (nowLevelId >= nowMaxLevelId)
            {
                return true;
            }

            return false;
        }


        private void InitRvInfo(string tempRVConfig) {
            // A blank string leaves all five counters at their current values.
            if (string.IsNullOrWhiteSpace(tempRVConfig)) {
                return;
            }

            // For example "0_3|4_2" sets normalLevelRewardNumber to 3 and turntableCountByLevel to
            // 2.
            string[] tempItemArray = tempRVConfig.Split('|');
            for (int i = 0, length = tempItemArray.Length; i < length; i++) {
                string[] itemData = tempItemArray[i].Split('_');

                string type = GetValue(itemData, 0);
                // A missing value gives an empty string, which Convert.ToInt32 rejects by
                // throwing.
                int param = System.Convert.ToInt32(GetValue(itemData, 1));

                switch (type) {
                    case "0":
                        normalLevelRewardNumber = param;
                        break;
                    case "1":
                        chapterRewardTimes = param;
                        break;
                    case "2":
                        upenBoxRvTimesUp = param;
                        break;
                    case "3":
                        shopEndAddNumber = param;
                        break;
                    case "4":
                        turntableCountByLevel = param;
                        break;
                    // Unknown keys are ignored.
                    default:
                        break;
                }

            }
        }

        private void InitTruntableInfo(string tempRVTruntableConfig) {
            if (string.IsNullOrWhiteSpace(tempRVTruntableConfig)) {
                return;
            }

            // Cleared only after the blank check, so a blank config keeps the previous table.
            TurntableCanAddTimesItemIds.Clear();

            string[] tempItemArray = tempRVTruntableConfig.Split('|');
            for (int i = 0, length = tempItemArray.Length; i < length; i++) {
                string[] itemData = tempItemArray[i].Split('_');

                // Entries not in "id_times" form are skipped; a repeated id throws on Add.
                if (itemData.Length == 2) {
                    int itemID = System.Convert.ToInt32(GetValue(itemData, 0));
                    int addTimes = System.Convert.ToInt32(GetValue(itemData, 1));

                    TurntableCanAddTimesItemIds.Add(itemID, addTimes);
                }
            }
        }

        private void InitPartEnableInfo(string tempRVPartEnableConfig) {
            if (string.IsNullOrWhiteSpace(tempRVPartEnableConfig)) {
                return;
            }

            PartRVOpenState.Clear();

            string[] tempItemArray = tempRVPartEnableConfig.Split('|');
            for (int i = 0, length = tempItemArray.Length; i < length; i++) {
                string[] partData = tempItemArray[i].Split('_');

                // The cast is unchecked, so any integer becomes an RVPartType; for example "2_1"
                // marks part 2 open.
                RVPartType partType = (RVPartType)System.Convert.ToInt32(GetValue(partData, 0));
                int isOpen = System.Convert.ToInt32(GetValue(partData, 1));

                // When a part id is repeated, the first entry wins.
                if (PartRVOpenState.ContainsKey(partType) == false) {
                    // Only exactly 1 counts as open; 0 or any other number means closed.
                    PartRVOpenState.Add(partType, isOpen == 1 ? true : false);
                }
        
            }
        }

        private void InitItemEnableInfo(string tempRVItemEnableConfig) {
            if (string.IsNullOrWhiteSpace(tempRVItemEnableConfig)) {
                return;
            }

            // As with parts, the table is cleared only when a non-blank config arrives.
            ItemRVOpenState.Clear();

            string[] tempItemArray = tempRVItemEnableConfig.Split('|');
            for (int i = 0, length = tempItemArray.Length; i < length; i++) {
                string[] partData = tempItemArray[i].Split('_');

                ItemIDType itemID = (ItemIDType)System.Convert.ToInt32(GetValue(partData, 0));
                int isOpen = System.Convert.ToInt32(GetValue(partData, 1));

                if (ItemRVOpenState.ContainsKey(itemID) == false) {
                    // The first entry for an id wins, and only 1 means open.
                    ItemRVOpenState.Add(itemID, isOpen == 1 ? true : false);
                }
            }
        }

        internal bool IsCanShowTurntable() {
            // Counts wheel showings since the last finished level; the count is kept across
            // sessions.
            return curLevelShowTurntableCount < turntableCountByLevel;
        }

        internal void LevelStart(int levelID) {

        }

        internal void LevelFinish(int levelID) {
            // Reset and saved so the next level starts with the full allowance of wheel showings.
            curLevelShowTurntableCount = 0;
            Save();
        }

        internal void AddShowTurntableCount() {
            // Saved straight away so a killed app does not lose the count.
            curLevelShowTurntableCount += 1;
            Save();
        }

        public void Save() {
            PlayerPrefs.SetInt("TurntableMiniCount", curLevelShowTurntableCount);
        }

        private string GetValue(string[] param, int index) {
            string returnValue = string.Empty;
            // Returns an empty string instead of throwing when the index is out of range.
            if (param.Length > index) {
                returnValue = param[index];
            }
            return returnValue;
        }

        internal int TurntableCanAddTimes(int id) {
            if (TurntableCanAddTimesItemIds.ContainsKey(id)) {
                return TurntableCanAddTimesItemIds[id];
            }

            // A wheel entry with no configured value gets a multiplier of 1.
            return 1;
        }

        internal bool PartRVIsOpen(RVPartType tempType) {
            // Parts with no configured state are closed.
            bool isOpen = false;
            if (PartRVOpenState.ContainsKey(tempType)) {
                isOpen = PartRVOpenState[tempType];
                // With the level-5 gate, a slot stays closed until MaxLevelId is at least 6.
                if (partOpenLevelId.ContainsKey(tempType) && gameController.MaxLevelId - 1 < partOpenLevelId[tempType]) {
                    isOpen = false;
                }
            }
            return isOpen;
        }

        internal bool ItemRVIsOpen(ItemIDType tempType) {
            bool isOpen = false;
            if (ItemRVOpenState.ContainsKey(tempType)) {
                // Items have no level gate, unlike parts.
                isOpen = ItemRVOpenState[tempType];
            }
            return isOpen;
        }

        /// <summary>
        /// Needs InitTurntable first, since TurntableItemDataList is read here.
        /// </summary>
        internal void SetItemOpenLevel(Dictionary<ItemIDType, int> tempOpenLibrary) {
            openLibrary = tempOpenLibrary;

            // A null library is still stored, but maxOpenLevelId keeps its old value.
            if (openLibrary != null) {
                for (int i = 0, lenght = TurntableItemDataList.Count; i < lenght; i++) {
                    TurntableItemData tempData = TurntableItemDataList[i];

                    if (tempData != null) {
                        // Only gold and cheat rewards count toward the unlock level; other award
                        // types are ignored.
                        if (tempData.TurntableAwardType == TurntableAwardType.Gold
                            || tempData.TurntableAwardType == TurntableAwardType.Cheats) {

                            if (openLibrary.ContainsKey(tempData.ItemIDType)
                                        && maxOpenLevelId < openLibrary[tempData.ItemIDType]) {
                                // For example, entries unlocking at levels 3 and 8 leave
                                // maxOpenLevelId at 8.
                                maxOpenLevelId = openLibrary[tempData.ItemIDType];
                            }
                        }
                    }
                }
            }
        }

        internal bool TurntableItemCanOpen(int maxLevel) {
            // With maxOpenLevelId 8, a maxLevel of 7 gives false and 8 gives true.
            return maxLevel >= maxOpenLevelId;
        }

        /// <summary>
        /// Shares the "HaveRewardLevelId" key with RewardController.MaxRewardLevelId, so both work
        /// on one stored value.
        /// </summary>
        internal int MaxRewardLevelId {
            get {
                // Returns 0 until a value is first stored.
                return PlayerPrefs.GetInt("HaveRewardLevelId", 0);
            }
            set {
                // The stored value only goes up, so passing a lower id does nothing.
                if (value > PlayerPrefs.GetInt("HaveRewardLevelId")) {
                    PlayerPrefs.SetInt("HaveRewardLevelId", value);
                }
            }
        }

        public void InitTurntable(string path) {
            // Replaces the whole list on each call, so rows from an earlier path do not remain.
            TurntableItemDataList = GetTurntableDataList(path);
        }

        private List<TurntableItemData> GetTurntableDataList(string path) {
            List<TurntableItemData> TurntableList = new List<TurntableItemData>();
            // A missing asset gives an empty list instead of an exception.
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            if (textAsset != null) {
                // CRLF is turned into LF first so the last column, ExtraInfo, carries no trailing
                // '\r'.
                string[] allTurntableInfo = textAsset.text.Replace("\r\n", "\n").Split('\n');
                // Row 0 is the header row; each data row needs nine columns, or it throws.
                for (int i = 1; i < allTurntableInfo.Length; i++) {
                    // Blank and whitespace-only lines, such as a trailing newline, are skipped.
                    if (!string.IsNullOrEmpty(allTurntableInfo[i].Trim())) {
                        // Split on commas, so no field may contain a comma.
                        string[] Data = allTurntableInfo[i].Split(',');
                        TurntableItemData TurntableInfo = new TurntableItemData {
                            ID = int.Parse(Data[0]),
                            TurntableAwardType = (TurntableAwardType)int.Parse(Data[1]),
                            ItemIDType = (ItemIDType)int.Parse(Data[2]),
                            AwardCount = int.Parse(Data[3]),
                            Weight = int.Parse(Data[4]),
                            ShowIndex = int.Parse(Data[5]),
                            DescribeInfoKey = Data[6],
                            IconKey = Data[7],
                            ExtraInfo = Data[8]
                        };
                        TurntableList.Add(TurntableInfo);
                    }
                }
            }
            // Keeps row order from the file; nothing is sorted by ID or ShowIndex.
            return TurntableList;
        }
    }
}
