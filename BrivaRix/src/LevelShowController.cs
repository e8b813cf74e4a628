/*
 * Builds chapter lookup tables from the LabChapter JSON resource. ChapterLibrary maps each chapter
 * id to its config, its expanded level id list and its background effect names, and
 * LevelToChapterInfo maps each level id back to its chapter. Init must run before the tables are
 * read, because it creates the serializer settings and then loads and parses the config.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class LevelShowController : Singleton<LevelShowController>
{
    public Dictionary<int, ChapterBaseInfo> ChapterLibrary = new Dictionary<int, ChapterBaseInfo>();
    public Dictionary<int, int> LevelToChapterInfo = new Dictionary<int, int>();

    /// <summary>
    /// Created in Init. With TypeNameHandling.Objects, deserialization honours $type entries when
    /// the JSON contains them.
    /// </summary>
    private static JsonSerializerSettings tempJsonSerializerSettings = null;

    public void Init()
    {
        tempJsonSerializerSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Objects
        };
        LoadConfig();
    }

    private void LoadConfig()
    {
        Analysis(JsonConvert.DeserializeObject<Dictionary<int, ChapterConfigInfo>>(GetConfigFile("LabChapter"),tempJsonSerializerSettings));
    }

    private string GetConfigFile(string tempName)
    {
        // Returns an empty string when the asset is not found.
        string tempResult = string.Empty;
        TextAsset tempText = ((TextAsset)Resources.Load("ChapterConfig/" + tempName, typeof(TextAsset)));
        if (tempText != null)
        {
            tempResult = tempText.text;
        }

        return tempResult;
    }

    private void Analysis(Dictionary<int, ChapterConfigInfo> chapterConfigLibrary)
    {
        ChapterLibrary.Clear();

        using (var ie = chapterConfigLibrary.GetEnumerator())
            while (ie.MoveNext())
            {
                if (ie.Current.Value != null)
                {
                    var tempInfo = ie.Current.Key;
                    // Chapter keys are unique in a deserialized dictionary and ChapterLibrary was
                    // cleared above, so this check always passes.
                    if (ChapterLibrary.ContainsKey(tempInfo) == false)
                    {
                        var tempBaseInfo = new ChapterBaseInfo();
                        tempBaseInfo.Id = tempInfo;

                        tempBaseInfo.config = ie.Current.Value;
                        tempBaseInfo.config.Id = tempInfo;


                        // LevelIdInfo is an inclusive range written "first|last", so "11|20" adds
                        // levels 11 through 20. If two chapters claim the same level, the chapter
                        // enumerated later owns it in LevelToChapterInfo. Fewer than two parts, or
                        // non-numeric parts, throw.
                        string[] tempStr = tempBaseInfo.config.LevelIdInfo.Split('|');

                        int i = int.Parse(tempStr[0]), iMax = int.Parse(tempStr[1]);
                        while (i <= iMax)
                        {
                            var addId = i;
                            if (tempBaseInfo.levelId.Contains(addId) == false)
                                tempBaseInfo.levelId.Add(addId);
                            if (LevelToChapterInfo.ContainsKey(addId))
                                LevelToChapterInfo[addId] = tempInfo;
                            else
                            {
                                LevelToChapterInfo.Add(addId, tempInfo);
                            }

                            i++;
                        }

                        // BgEffect is '|'-separated and duplicate names are dropped. An empty
                        // BgEffect still yields one empty-string entry.
                        tempStr = tempBaseInfo.config.BgEffect.Split('|');

                        i = 0;
                        iMax = tempStr.Length;
                        while(i< iMax)
                        {
                            if (tempBaseInfo.EffectList.Contains(tempStr[i]) == false)
                                tempBaseInfo.EffectList.Add(tempStr[i]);
                            i++;
                        }

                        ChapterLibrary.Add(tempInfo, tempBaseInfo);
                    }
                }
            }
    }

}

/// <summary>
/// A parsed chapter: levelId holds the expanded level range and EffectList the distinct effect
/// names, each in the order first seen.
/// </summary>
public class ChapterBaseInfo
{
    public ChapterConfigInfo config;
    public int Id = 1;
    public List<int> levelId = new List<int>();
    public List<string> EffectList = new List<string>();
}

/// <summary>
/// A raw chapter record as stored in the JSON. Analysis overwrites its Id with the dictionary key.
/// </summary>
public class ChapterConfigInfo
{
    public int Id = 1;
    public string NameId = string.Empty;
    public int PackageId = 0;
    public string PackageNameId = string.Empty;
    public string LevelIdInfo = string.Empty;
    public string BgId = string.Empty;
    public string BgEffect = string.Empty;
    public int ThemeType = 0;
    public int LevelAward = 0;
    public int ChapterAward = 0;
}
