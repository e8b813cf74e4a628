/*
 * Holds the award amount for the luck window.
 */
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class LuckUIData : IUIData
    {
        public int AwardNum;
    }
}
