// Stand-in for the maker's remote-parameter storage and its fetch: the parameters are the file
// AppParams_<AppId> shipped in the game's Resources ({ "key": "value", … }), there from the first launch.
using System.Collections.Generic;
using System.Text.Json;
using SelbeRix.App;
using UnityEngine;

namespace SelbeRix.Utils
{
    public static class DataStorage
    {
        private static Dictionary<string, string> appParams;

        /// <summary>A boot is a new launch: the parameters are read again from its Resources.</summary>
        static DataStorage()
        {
            UnityStandIn.Player.Booting += () => appParams = null;
        }

        public static string GetString(string category, string key, string defaultValue)
        {
            if (category != AppService.CATEG_APPPARAMS)
            {
                return defaultValue;
            }
            if (appParams == null)
            {
                Load();
            }
            return appParams.TryGetValue(key, out string value) ? value : defaultValue;
        }

        private static void Load()
        {
            TextAsset file = Resources.Load<TextAsset>("AppParams_" + AppService.AppId);
            appParams = file == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
            Debug.Log("params: " + appParams.Count + " loaded");
        }
    }
}

namespace SelbeRix.App
{
    public static class ApiUtils
    {
        /// <summary>There is no parameter server: the shipped parameters, read on first use, stay as they are.</summary>
        public static void RequestParams()
        {
            Debug.Log("params: request");
        }
    }
}
