/*
 * Keeps item counts and per-item coin prices in two dictionaries keyed by item type. Purchases
 * check the coin count against price times quantity, spend the coins through UseItem so the use is
 * reported to GTAController, then credit the bought items. Init should run before the other calls
 * if the caller's own dictionaries are to be used.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Analytics;
using BrivaRix.Common.Enum;


namespace BrivaRix.NorteFen{
    internal sealed class EconomyController {
        internal Dictionary<ItemIDType, int> ItemDB = new Dictionary<ItemIDType, int>();
        internal Dictionary<ItemIDType, int> ItemCostDB = new Dictionary<ItemIDType, int>();

        /// <summary>
        /// Stores the caller's dictionary references, so later changes here show up in the caller's
        /// dictionaries too.
        /// </summary>
        internal void Init (Dictionary<ItemIDType,int> itemDB, Dictionary<ItemIDType,int> itemCostDB) {
            this.ItemDB = itemDB;
            this.ItemCostDB = itemCostDB;
        }

        /// <summary>
        /// Creates the entry on first add; otherwise adds count to the stored total.
        /// </summary>
        internal void AddItem(ItemIDType itemType, int count) {
            if (ItemDB != null) {
                if (ItemDB.ContainsKey (itemType)) {
                    ItemDB[itemType] = ItemDB[itemType] + count;
                } else {
                    ItemDB.Add (itemType, count);
                }
            }
        }

        /// <summary>
        /// Spends only when the full count is available, and reports the remaining count after the
        /// subtraction.
        /// </summary>
        internal bool UseItem(ItemIDType itemType, int count) {
            if (ItemDB != null) {
                if (ItemDB.ContainsKey (itemType) && ItemDB[itemType] >= count) {
                    ItemDB[itemType] = ItemDB[itemType] - count;
                    GTAController.GTAUsedItemEvent (((int)itemType).ToString(), count, ItemCount (itemType), string.Empty, string.Empty);
                    return true;
                } else {
                    return false;
                }
            }
            return false;
        }

        internal bool BuyItem(ItemIDType itemType, int count) {
            if (itemType == ItemIDType.CURRENCY_COIN) {
                throw new Exception ("item cost not found");
            } else {
                if (ItemCostDB != null && ItemCostDB.ContainsKey (itemType)) {
                    // For example, a price of 5 and a count of 3 gives a cost of 15; with 20
                    // coins, 5 remain.
                    var cost = ItemCostDB[itemType] * count;
                    var coinCount = ItemCount (Common.Enum.ItemIDType.CURRENCY_COIN);

                    if (coinCount >= cost) {
                        this.UseItem (Common.Enum.ItemIDType.CURRENCY_COIN, cost);
                        AddItem(itemType, count);
                        return true;
                    } else {
                        return false;
                    }
                } else {
                    throw new Exception ("item cost not found");
                }
            }
        }

        internal int ItemCount(ItemIDType itemType) {
            if (ItemDB != null) {
                // The dictionary indexer throws KeyNotFoundException for a type with no entry.
                return ItemDB[itemType];
            } else {
                return 0;
            }
        }
    }
}
