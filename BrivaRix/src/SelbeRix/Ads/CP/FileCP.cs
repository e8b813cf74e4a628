/*
 * Tracks, across all handlers, which ad units are downloading right now, matched by AdUnitId.
 * AdUnitHandler adds a unit before its downloads and removes it afterwards. New handlers call
 * IsDownloading so they don't fetch the same unit twice.
 */
using System.Collections.Generic;

namespace SelbeRix.Ads.CP
{
    public static class FileCP
    {
        public static List<AdUnit> currentDownloading = new List<AdUnit>();

        public static void AddFetch(AdUnit cpUnit)
        {
            currentDownloading.Add(cpUnit);
        }

        /// <summary>
        /// Removes only the first entry with a matching id, so a unit added twice needs two calls
        /// to clear.
        /// </summary>
        public static void DelectFetch(AdUnit cpUnit)
        {
            if (currentDownloading.Count > 0)
            {
                for (int i = 0; i < currentDownloading.Count; i++)
                {
                    if (currentDownloading[i].AdUnitId == cpUnit.AdUnitId)
                    {
                        currentDownloading.Remove(currentDownloading[i]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Compares ids rather than object references, so a freshly built AdUnit with the same id
        /// counts as downloading.
        /// </summary>
        public static bool IsDownloading(AdUnit adUnit)
        {
            if (currentDownloading.Count > 0)
            {
                for (int i = 0; i < currentDownloading.Count; i++)
                {
                    if (currentDownloading[i].AdUnitId == adUnit.AdUnitId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
