/*
 * Decides whether one strategy applies to a level and collects the ad units that are already ready
 * for it. A strategy applies while the level lies in its inclusive range and the current Unix time
 * in seconds is before its expiry time. Only in that case does the constructor build a handler for
 * each unit, and this may start downloads. The handlers whose IsReady is already true are kept.
 */
using System;
using System.Collections.Generic;

namespace SelbeRix.Ads.CP
{
    public class CPStrategyHandler
    {
        internal CPStrategyHandler(CPStrategy cpStrategy, int levelId)
        {
            // The list is always set, empty when the strategy is null, inactive or has nothing
            // ready.
            ReadyAdUnitHandlerList = new List<AdUnitHandler>();
            if (cpStrategy != null && IsActivated(cpStrategy, levelId))
            {
                List<AdUnitHandler> adUnitHandlerList = GetAdUnitHandlerList(cpStrategy);
                // Readiness is read right after construction, so units still downloading are left
                // out until a later call.
                for (int i = 0; i < adUnitHandlerList.Count; i++)
                {
                    if (adUnitHandlerList[i].IsReady)
                    {
                        ReadyAdUnitHandlerList.Add(adUnitHandlerList[i]);
                    }
                }
            }
        }

        internal List<AdUnitHandler> ReadyAdUnitHandlerList { get; private set; }

        private List<AdUnitHandler> GetAdUnitHandlerList(CPStrategy cpStrategy)
        {
            List<AdUnitHandler> adUnitHandlerList = new List<AdUnitHandler>();
            for (int i = 0; i < cpStrategy.AdUnitList.Count; i++)
            {
                AdUnit adUnit = cpStrategy.AdUnitList[i];
                AdUnitHandler adUnitHandler = new AdUnitHandler(adUnit);
                adUnitHandlerList.Add(adUnitHandler);
            }
            return adUnitHandlerList;
        }

        private bool IsActivated(CPStrategy cpStrategy, int levelId)
        {
            // With LevelBegin 5 and LevelEnd 10, levels 5 through 10 qualify, and only while the
            // current time is before ExpiresTime.
            if (cpStrategy.CPParams.LevelBegin <= levelId &&
               cpStrategy.CPParams.LevelEnd >= levelId &&
               GetSystemTimeSpan() < cpStrategy.CPParams.ExpiresTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private long GetSystemTimeSpan()
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            try
            {
                // Convert.ToInt64 rounds the fractional seconds to the nearest whole number.
                return Convert.ToInt64(ts.TotalSeconds);
            }
            catch (Exception)
            {
                // If the conversion fails, the maximum value makes every strategy count as
                // expired.
                return Int64.MaxValue;
            }
        }
    }
}
