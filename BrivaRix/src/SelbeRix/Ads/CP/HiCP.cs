/*
 * Serializable root object with identifying fields, a State value and a list of CPStrategy
 * entries, each holding its params and ad units.
 */
using System;
using System.Collections.Generic;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class HiCP
    {
        public string Aid { get; set; }

        public int Version { get; set; }

        public int Target { get; set; }

        public string Country { get; set; }

        public int State { get; set; }

        public List<CPStrategy> CPStrategies { get; set; }
    }
}
