/*
 * Holds the list of turntable items for the turntable window; the list starts null.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class TurntableUIData : IUIData
    {
        public List<TurntableItemData> TurntableItemDatas;
    }
}
