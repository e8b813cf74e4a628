/*
 * Builds a level hierarchy from a CSV text asset in Resources: packs contain chapters and chapters
 * contain levels, linked by each row's parent id. Init must run before any lookup. It splits the
 * parsed rows by degree, sorts each group by SubjectId, and then groups levels under chapters and
 * chapters under packs. The lookups walk upward from a level number to its chapter and pack, and
 * return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using UnityEngine;

public class GameDataController {
    internal List<Pack> PackList {
        get;
        private set;
    }
    internal List<Chapter> ChapterList {
        get;
        private set;
    }
    internal List<LevelData> LevelList {
        get;
        private set;
    }

    private List<LevelData> PackDataList = new List<LevelData>();
    private List<LevelData> ChapterDataList = new List<LevelData>();

    private List<LevelData> GetLevelDataList(string path) {
        List<LevelData> levelDataList = new List<LevelData>();
        string tableText = Resources.Load<TextAsset>(path).text;
        string[] lines = tableText.Split('\n');
        for (int i = 1; i < lines.Length; i++) {
            if (!String.IsNullOrEmpty(lines[i].Trim())) {
                string[] columns = lines[i].Split(',');
                // Each row needs at least nine columns in this order: degree, id, parent id, name,
                // description, background id, rewards, color and tone. A blank tone becomes 0, and
                // its Trim also removes a '\r' left over from splitting CRLF text on '\n'.
                LevelData levelData = new LevelData {
                    Degree = (LevelDataDegreeType)int.Parse(columns[0]),
                    SubjectId = int.Parse(columns[1]),
                    ParentSubjectId = int.Parse(columns[2]),
                    Name = columns[3],
                    Describtion = columns[4],
                    BgResourcesId = columns[5],
                    RewardItemList = GetRewardItems(columns[6]),
                    Color = columns[7],
                    Tone = int.Parse(String.IsNullOrEmpty(columns[8].Trim()) ? "0" : columns[8].Trim()),
                };
                levelDataList.Add(levelData);
            }
        }
        return levelDataList;
    }

    internal void Init(string path) {
        PackList = new List<Pack>();
        ChapterList = new List<Chapter>();
        LevelList = new List<LevelData>();
        List<LevelData> levelDataList = GetLevelDataList(path);
        if (levelDataList != null && levelDataList.Count > 0) {
            for (int i = 0; i < levelDataList.Count; i++) {
                switch (levelDataList[i].Degree) {
                    case LevelDataDegreeType.Pack:
                        PackDataList.Add(levelDataList[i]);
                        break;
                    case LevelDataDegreeType.Chapter:
                        ChapterDataList.Add(levelDataList[i]);
                        break;
                    case LevelDataDegreeType.Level:
                        LevelList.Add(levelDataList[i]);
                        break;
                    // Rows with any other degree are dropped.
                    default:
                        break;
                }
            }
        }
        PackDataList.Sort((x, y) => x.SubjectId.CompareTo(y.SubjectId));
        ChapterDataList.Sort((x, y) => x.SubjectId.CompareTo(y.SubjectId));
        LevelList.Sort((x, y) => x.SubjectId.CompareTo(y.SubjectId));
        for (int i = 0; i < ChapterDataList.Count; i++) {
            Chapter chapter = new Chapter();
            chapter.ChapterInfo = ChapterDataList[i];
            // Every chapter needs at least one level row with the chapter's id as parent, because
            // MinLevel and MaxLevel index into this list; after sorting they hold the lowest and
            // highest SubjectId.
            chapter.LevelDataList = GetLevelListByChapterId(ChapterDataList[i].SubjectId);
            chapter.LevelDataList.Sort((x, y) => x.SubjectId.CompareTo(y.SubjectId));
            chapter.MaxLevel = chapter.LevelDataList[chapter.LevelDataList.Count - 1];
            chapter.MinLevel = chapter.LevelDataList[0];
            ChapterList.Add(chapter);
        }
        for (int i = 0; i < PackDataList.Count; i++) {
            Pack pack = new Pack();
            pack.PackInfo = PackDataList[i];
            // Packs are built after ChapterList is complete, so they hold the finished Chapter
            // objects.
            pack.ChapterDataList = GetChapterListByPackId(PackDataList[i].SubjectId, ChapterList);
            PackList.Add(pack);
        }
    }

    internal LevelData GetLevel(int currentLevelId) {
        // Level ids are stored offset by 300000, so level 5 is the row with SubjectId 300005.
        return LevelList.Find(t => t.SubjectId == 300000 + currentLevelId);
    }

    internal Chapter GetChapter(LevelData currentLevel) {
        // Returns null when the level's parent id matches no chapter; GetPack needs a non-null
        // chapter.
        return ChapterList.Find(t => t.ChapterInfo.SubjectId == (currentLevel.ParentSubjectId));
    }

    internal Pack GetPack(Chapter currentChapter) {
        return PackList.Find(t => t.PackInfo.SubjectId == (currentChapter.ChapterInfo.ParentSubjectId));
    }

    private List<LevelData> GetLevelListByChapterId(int subjectId) {
        List<LevelData> levelListByChapterId = new List<LevelData>();
        for (int i = 0; i < LevelList.Count; i++) {
            if (LevelList[i].ParentSubjectId.Equals(subjectId)) {
                levelListByChapterId.Add(LevelList[i]);
            }
        }
        return levelListByChapterId;
    }

    private List<Chapter> GetChapterListByPackId(int subjectId, List<Chapter> chapterList) {
        List<Chapter> chapterListByPackId = new List<Chapter>();
        for (int i = 0; i < chapterList.Count; i++) {
            if (chapterList[i].ChapterInfo.ParentSubjectId.Equals(subjectId)) {
                chapterListByPackId.Add(chapterList[i]);
            }
        }
        return chapterListByPackId;
    }

    /// <summary>
    /// Entries are separated by '|' and read as id#count, so "10#3|12#1" gives item 10 with count 3
    /// and item 12 with count 1; entries without '#', including an empty cell, are skipped.
    /// </summary>
    private List<RewardItem> GetRewardItems(string RewardItemString) {
        List<RewardItem> rewardItems = new List<RewardItem>();
        string[] allItems = RewardItemString.Split('|');
        for (int i = 0 ; i < allItems.Length ; i++) {
            if (allItems[i].Contains("#")) {
                string[] twoItems = allItems[i].Split('#');
                RewardItem rewardItem = new RewardItem { ItemId = int.Parse(twoItems[0]), Count = int.Parse(twoItems[1]) };
                rewardItems.Add(rewardItem);
            }
        }
        return rewardItems;
    }
}
