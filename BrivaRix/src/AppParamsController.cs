/*
 * Loads the game's tuned settings from DataStorage as one '#'-separated string and exposes each
 * part as a read-only property, parsing the item and ad parts into typed lists. Init must run
 * before any property is read. Until then, or when the stored string is blank, strings stay null,
 * counts stay 0 and both lists stay null. GetGameAdConfig and GetItemPrice take a list argument,
 * such as these properties, and look up one entry by its enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivaRix.Common.Enum;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Utils;
using UnityEngine;

public sealed class AppParamsController
{
    public string BgMusicKey { get; private set; }
    public string LogoKey { get; private set; }
    public string BgKey { get; private set; }
    public string GameUIType { get; private set; }
    public string GameOpenItemConfigString { get; private set; }
    public string ExtraFullNumber { get; private set; }
    public string RateConfig { get; private set; }
    public string RVConfig { get; private set; }
    public string RVTruntableConfig { get; private set; }
    public string RVPartEnableConfig { get; private set; }
    public string RVItemEnableConfig { get; private set; } //道具开关
    public int AdRewardGlodCount { get; private set; }
    public int DailyAdRShowMaxLimite { get; private set; }
    public List<GameAdConfig> GameAdConfigList { get; private set; }
    public List<GameItemConfig> GameItemConfigList { get; private set; }

    internal void Init()
    {

        string gameConfig = DataStorage.GetString(AppService.CATEG_APPPARAMS, "BrivaRix_Config", string.Empty);
        Debug.Log("gameConfig-->" + gameConfig);
        // Parts 0 to 10 are indexed directly, so a non-blank string needs at least eleven parts or
        // this throws IndexOutOfRangeException; parts 4 and 5 go through int.Parse and throw
        // FormatException unless they are numeric.
        if (!string.IsNullOrEmpty(gameConfig.Trim()))
        {
            string[] strlist = gameConfig.Split('#');
            BgMusicKey = strlist[0];
            LogoKey = strlist[1];
            BgKey = strlist[2];
            GameUIType = strlist[3];
            DailyAdRShowMaxLimite = int.Parse(strlist[4]);
            AdRewardGlodCount = int.Parse(strlist[5]);
            GameItemConfigList = GetItemConfig(strlist[6]);
            GameAdConfigList = GetAdConfig(strlist[7]);

            GameOpenItemConfigString = strlist[8];
            ExtraFullNumber = strlist[9];
            RateConfig = strlist[10];
            // Parts 11 to 14 are optional: with a twelve-part string, RVConfig gets part 11 and
            // the other three become empty strings.
            RVConfig = GetValue(strlist, 11);
            RVTruntableConfig = GetValue(strlist, 12);
            RVPartEnableConfig = GetValue(strlist, 13);
            RVItemEnableConfig = GetValue(strlist, 14);
        }
    }

    /// <summary>
    /// Returns param[index] when the array is long enough and an empty string otherwise, so length
    /// 13 with index 14 gives "".
    /// </summary>
    private string GetValue(string[] param,int index)
    {
        string value = string.Empty;
        if (param.Length>index)
        {
            value = param[index];
        }
        return value;    
    }

    internal string GetGDPRPrivacyUrl()
    {
        return DataStorage.GetString(AppService.CATEG_APPPARAMS, "gdpr_privacy_url", string.Empty);
    }

    /// <summary>
    /// A null or empty list yields a new GameAdConfig with every field at its default, so
    /// StartLevelId and Cd are 0. Otherwise Single throws InvalidOperationException unless exactly
    /// one entry has the requested type.
    /// </summary>
    internal GameAdConfig GetGameAdConfig(List<GameAdConfig> adList, AdsType adsType)
    {
        if (adList != null && adList.Count > 0)
        {
            return adList.Single(t => t.AdsType == adsType);
        }
        return new GameAdConfig();
    }
    /// <summary>
    /// Returns the price of the first entry with the given ID. A missing entry logs an error and
    /// returns 0, and a null or empty list returns 0 without logging.
    /// </summary>
    internal int GetItemPrice(List<GameItemConfig> itemList, ItemIDType itemIDType)
    {
        if (itemList != null && itemList.Count > 0)
        {
            GameItemConfig itemConfig = itemList.Find(t => t.ItemIDType == itemIDType);
            if (itemConfig != null)
            {
                return itemConfig.initialParice;
            }
            else
                Debug.LogError("动态参数中缺少道具：" + itemIDType);
        }
        return 0;
    }

    /// <summary>
    /// 道具ID 数量 价格
    /// </summary>
    /// <param name="itemConfigString"></param>
    private List<GameItemConfig> GetItemConfig(string itemConfigString)
    {
        if (!string.IsNullOrEmpty(itemConfigString.Trim()))
        {
            List<GameItemConfig> tempList = new List<GameItemConfig>();
            string[] itemConfigStr = itemConfigString.Split('|');
            for (int i = 0; i < itemConfigStr.Length; i++)
            {
                string[] temp = itemConfigStr[i].Split('_');
                GameItemConfig itemConfig = new GameItemConfig()
                {
                    ItemIDType = (ItemIDType)int.Parse(temp[0].ToString()),
                    InitialCount = int.Parse(temp[1].ToString()),
                    initialParice = int.Parse(temp[2].ToString())
                };
                tempList.Add(itemConfig);
            }
            return tempList;
        }
        return null;
    }
    /// <summary>
    /// 3_2_0、4_3_5、1_3_10
    /// 广告类型 开启关卡 cd
    /// </summary>
    /// <param name="adConfigString"></param>
    private List<GameAdConfig> GetAdConfig(string adConfigString)
    {
        if (!string.IsNullOrEmpty(adConfigString.Trim()))
        {
            List<GameAdConfig> tempList = new List<GameAdConfig>();
            string[] adConfigStr = adConfigString.Split('|');
            for (int i = 0; i < adConfigStr.Length; i++)
            {
                string[] temp = adConfigStr[i].Split('_');
                GameAdConfig adConfig = new GameAdConfig()
                {
                    AdsType = (AdsType)int.Parse(temp[0].ToString()),
                    StartLevelId = int.Parse(temp[1].ToString()),
                    Cd = int.Parse(temp[2].ToString())
                };
                tempList.Add(adConfig);
            }
            return tempList;
        }
        return null;
    }

    /// <summary>
    /// Built by GetAdConfig from one '_'-separated entry; GetGameAdConfig also returns a blank one
    /// as its fallback.
    /// </summary>
    public class GameAdConfig
    {
        public AdsType AdsType;
        public int StartLevelId;
        public int Cd;
    }
    /// <summary>
    /// Built by GetItemConfig from one '_'-separated entry and read by GetItemPrice.
    /// </summary>
    public class GameItemConfig
    {
        public ItemIDType ItemIDType;
        public int InitialCount;
        public int initialParice;
    }
}
