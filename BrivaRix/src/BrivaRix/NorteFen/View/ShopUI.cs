/*
 * Turns shop data into rows and keeps them in step with purchases. UIInit and UIDataChanged share
 * one rebuild path. Each rebuild destroys the previous rows and makes fresh ones from the
 * template, wiring each buy button to its own item. When a purchase completes, the shop asks for a
 * refresh, which comes back through UIDataChanged and rebuilds the list from the new data.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.NorteFen.View
{
    /// <summary>
    /// Coin shop: one row per ShopItemData, made from the row template, with its coins, price,
    /// discount, badges and a buy button. A paid purchase refreshes the list, since one-time items
    /// drop out of it; closing the shop may offer the free coins video (NeedShowShopEndRVUI).
    /// </summary>
    public class ShopUI : UIWindowBase
    {
        [SerializeField] private Button CloseBtn;
        [SerializeField] private GameObject itemPrefab;
        [SerializeField] private Transform itemParent;

        /// <summary>
        /// The rows made by the last rebuild; they are destroyed on the next one, so rows and their
        /// buy listeners never pile up.
        /// </summary>
        private readonly List<GameObject> rows = new List<GameObject>();

        private void Start()
        {
            CloseBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Close("ShopUI");
                GameViewController.Instance.NeedShowShopEndRVUI();
            });
        }

        public override void UIInit(IUIData data)
        {
            UIDataChanged(data);
        }

        /// <summary>
        /// Rebuilds the rows; the row template's children are Icon, GoldText, PriceText,
        /// DiscountText, HotTag, AlmostEndTag, RemoveAdsTag and BuyBtn.
        /// </summary>
        public override void UIDataChanged(IUIData data)
        {
            ShopUIData shopData = (ShopUIData)data;
            foreach (GameObject old in rows)
            {
                Destroy(old);
            }
            rows.Clear();
            foreach (ShopItemData item in shopData.ShopItems)
            {
                // Hidden items get no row, so there can be fewer rows than ShopItems.
                if (!item.ShopShowItem)
                {
                    continue;
                }
                GameObject row = Instantiate(itemPrefab, itemParent);
                row.name = "ShopItem" + item.Id;
                row.SetActive(true);
                rows.Add(row);
                Transform t = row.transform;
                // With no ShowIcon the row keeps the template's sprite.
                if (!string.IsNullOrEmpty(item.ShowIcon))
                {
                    t.Find("Icon").GetComponent<Image>().sprite = ResourceManager.TexturePool(item.ShowIcon);
                }
                Text gold = t.Find("GoldText").GetComponent<Text>();
                gold.text = item.Gold.ToString();
                // An item with 0 coins, for example one that only removes ads, hides its coin
                // count.
                gold.gameObject.SetActive(item.Gold > 0);
                t.Find("PriceText").GetComponent<Text>().text = item.Price;
                Text discount = t.Find("DiscountText").GetComponent<Text>();
                discount.text = TextFormat("ShopUI_DiscountText", item.Discount);
                // The text is filled in even at 0, but it is only shown for a discount above 0.
                discount.gameObject.SetActive(item.Discount > 0);
                t.Find("HotTag").gameObject.SetActive(item.RecommendType == RecommendType.RT_HOT);
                t.Find("AlmostEndTag").gameObject.SetActive(item.RecommendType == RecommendType.RT_ALMOST_END);
                // The remove-ads mark is hidden once the player already has ads removed.
                t.Find("RemoveAdsTag").gameObject.SetActive(item.RemoveAds && !shopData.IsRemoveAds);
                string iapKey = item.IapKey;
                t.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlayAudio("s_click");
                    // The row's transform is passed to Purchase. On success the refresh rebuilds
                    // every row, which drops this button along with its listener.
                    GameViewController.Instance.Purchase(iapKey, t, () => GameViewController.Instance.Refresh("ShopUI"));
                });
            }
        }

        private static string TextFormat(string key, int number)
        {
            return string.Format(ResourceManager.TextDataPool[key].Value, number);
        }
    }
}
