/*
 * Describes the shop window: a remove-ads flag and the item list. Each item has an id, gold, IAP
 * key, price text, discount, recommend type and display order. ShopShowItem defaults to true and
 * ShowIcon to an empty string.
 */
using System.Collections.Generic;
using Common.Enum;
using BrivaRix.Common.Enum;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class ShopUIData : IUIData
    {
        public bool IsRemoveAds;
        public List<ShopItemData> ShopItems
        {
            get; set;
        }
    }

    public class ShopItemData
    {
        public int Id;
        public int Gold;

        public string IapKey { get; set; }

        public ShopBuyType BuyType;
        public RecommendType RecommendType;
        public int Discount;
        public string Price;
        public bool RemoveAds;

        public int ShopShowIndex;

        public bool ShopShowItem = true;

        public string ShowIcon = string.Empty;
    }
}
