/*
 * Serializable pairing of one CPParams with a list of AdUnits.
 */
using System;
using System.Collections.Generic;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class CPStrategy
    {
        public CPParams CPParams { get; set; }

        public List<AdUnit> AdUnitList { get; set; }
    }
}
