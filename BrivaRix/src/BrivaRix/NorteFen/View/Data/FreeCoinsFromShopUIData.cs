/*
 * Data for a free-coin shop window; the item type defaults to gold coins.
 */
using BrivaRix.Common.Enum;
using UnityEngine;
namespace BrivaRix.NorteFen.View.Data
{
    public class FreeCoinsFromShopUIData : IUIData
    {
        public int RewardNumber;
        public ItemIDType ItenType = ItemIDType.GoldCoin;
    }
}
