/*
 * Serializable tracker settings that AdUnitExecute joins into click and impression URLs; Params
 * holds a comma-separated list.
 */
using System;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class AdjustTracker
    {
        public string Network { get; set; }

        public string TrackerKey { get; set; }

        public string Campaign { get; set; }

        public string Adgroup { get; set; }

        public string Creative { get; set; }

        public string Params { get; set; }
    }
}
