/*
 * Places one HiCP ad unit, fetched from GameViewController, under this object at zero local
 * position and unit scale; nothing happens when none is returned.
 */
using UnityEngine;
using SelbeRix;
using SelbeRix.Ads.CP;

public class HiCPAdBox : MonoBehaviour
{
    public void ShowAd(int levelId)
    {
        var hicpAdUnits = MonoSingleton<BrivaRix.NorteFen.View.GameViewController>.Instance.GetHiCPAdUnits(1);

        if (hicpAdUnits != null && hicpAdUnits.Count > 0)
        {
            GameObject hiCPAdUnit = hicpAdUnits[0];
            hiCPAdUnit.transform.parent = transform;
            hiCPAdUnit.transform.localPosition = Vector3.zero;
            hiCPAdUnit.transform.localScale = Vector3.one;
        }
    }
}
