// Stand-in for the maker's app identity service: app id, store channel, parameter category, privacy switch.
using SelbeRix.Common;
using UnityEngine;

namespace SelbeRix.App
{
    public static class AppService
    {
        /// <summary>Storage category of the remote app parameters (see DataStorage).</summary>
        public const string CATEG_APPPARAMS = "appparams";

        public static string AppId => "BrivaRix";

        /// <summary>The build ships on a plain store channel.</summary>
        public static DistChannels DistChannels => DistChannels.googlePlay;

        public static void SetPrivacyOpen(int state)
        {
            Debug.Log("app: privacy open " + state);
        }
    }
}
