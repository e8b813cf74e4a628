/*
 * Serializable holder of three integers, LevelBegin, LevelEnd and ExpiresTime, carried by each
 * CPStrategy.
 */
using System;

namespace SelbeRix.Ads.CP
{
    [Serializable]
    public class CPParams
    {
        public int LevelBegin { get; set; }

        public int LevelEnd { get; set; }

        public int ExpiresTime { get; set; }
    }
}
