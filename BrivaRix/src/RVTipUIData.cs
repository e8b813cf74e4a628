/*
 * Holds the reward count shown by a rewarded-ad tip window.
 */
using UnityEngine;


public class RVTipUIData:IUIData
{
    public int GetRewardAdRewardCount;
}
