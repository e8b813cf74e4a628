/*
 * Extension methods on AdUnit that build the click and impression URL strings from its
 * AdjustTracker fields. Both use the same query layout and append one empty key for each
 * recognised name in Params. Without a tracker they return an empty string.
 */
using System;
using System.Text;
using UnityEngine;

namespace SelbeRix.Ads.CP
{
    public static class AdUnitExecute
    {
        private enum AdjustPlaceholders
        {
            idfa,
            s2s,
            adid,
            ip_address,
            cost_currency
        }

        public static string GetAdjClickURL(this AdUnit adUnit)
        {
            StringBuilder sb = new StringBuilder();
            if (adUnit.AdjustTracker != null)
            {
                // For Network "n", TrackerKey "k", Campaign "c", Adgroup "g" and Creative "r" this
                // yields "n/k?campaign=c&adgroup=g&creative=r", with the field values inserted as
                // they are.
                sb.Append($"{adUnit.AdjustTracker.Network}/{adUnit.AdjustTracker.TrackerKey}?" +
                $"campaign={adUnit.AdjustTracker.Campaign}&adgroup={adUnit.AdjustTracker.Adgroup}&" +
                $"creative={adUnit.AdjustTracker.Creative}");
                if (!string.IsNullOrEmpty(adUnit.AdjustTracker.Params))
                {
                    sb.Append(GetParams(adUnit.AdjustTracker.Params));
                }
            }
            return sb.ToString();
        }

        public static string GetAdjImpressionURL(this AdUnit adUnit)
        {
            StringBuilder sb = new StringBuilder();
            if (adUnit.AdjustTracker != null)
            {
                // Same layout as the click URL but with "/impression/" between Network and
                // TrackerKey, as in "n/impression/k?campaign=c&adgroup=g&creative=r".
                sb.Append($"{adUnit.AdjustTracker.Network}/impression/{adUnit.AdjustTracker.TrackerKey}?" +
                    $"campaign={adUnit.AdjustTracker.Campaign}&adgroup={adUnit.AdjustTracker.Adgroup}&" +
                    $"creative={adUnit.AdjustTracker.Creative}");
                if (!string.IsNullOrEmpty(adUnit.AdjustTracker.Params))
                {
                    sb.Append(GetParams(adUnit.AdjustTracker.Params));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on ',' and adds "&amp;" plus an empty key for each part, so "idfa,s2s" gives
        /// "&amp;idfa=&amp;s2s=". An unrecognised part adds a bare "&amp;", and names must match
        /// exactly, with no spaces.
        /// </summary>
        private static string GetParams(string param)
        {
            if (!string.IsNullOrEmpty(param))
            {
                StringBuilder sb = new StringBuilder();
                string[] parms = param.Split(',');
                for (int i = 0; i < parms.Length; i++)
                {
                    sb.Append("&");
                    switch (parms[i])
                    {
                        case "idfa":
                            sb.Append("idfa=");
                            break;
                        case "s2s":
                            sb.Append("s2s=");
                            break;
                        case "adid":
                            sb.Append("adid=");
                            break;
                        case "ip_address":
                            sb.Append("ip_address=");
                            break;
                        case "cost_currency":
                            sb.Append("cost_currency=");
                            break;
                        default:
                            break;
                    }
                }
                return sb.ToString();
            }
            return null;
        }
    }
}
