/*
 * Serializable holder of four settings: Aid, Version, Target and Country.
 */
using System;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class APIConfig
    {
        public string Aid { get; set; }

        public int Version { get; set; }

        public int Target { get; set; }

        public string Country { get; set; }
    }
}
