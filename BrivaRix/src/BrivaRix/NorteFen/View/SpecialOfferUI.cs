using BrivaRix.NorteFen.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.NorteFen.View
{
    /// <summary>
    /// The one-time offer: coins, price, discount and the remove-ads mark of the recommended IAP
    /// item, a buy button and a close button. Opening it marks the offer as seen, so the start
    /// screen does not pop it up again this session.
    /// </summary>
    public class SpecialOfferUI : UIWindowBase
    {
        [SerializeField] private Text GoldText;
        [SerializeField] private Text PriceText;
        [SerializeField] private Text DiscountText;
        [SerializeField] private GameObject RemoveAdsObj;
        [SerializeField] private Button BuyBtn;
        [SerializeField] private Button CloseBtn;
        [SerializeField] private Transform goldFlyStartPoint;

        private SpecialOfferUIData data;

        private void Start()
        {
            BuyBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Purchase(data.IapKey, goldFlyStartPoint, () => GameViewController.Instance.Close("SpecialOfferUI"));
            });
            CloseBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayAudio("s_click");
                GameViewController.Instance.Close("SpecialOfferUI");
            });
        }

        public override void UIInit(IUIData uiData)
        {
            data = (SpecialOfferUIData)uiData;
            GameViewController.Instance.SpecialRecommonUIHasOpen = true;
            GoldText.text = data.Gold.ToString();
            GoldText.gameObject.SetActive(data.Gold > 0);
            PriceText.text = data.Price;
            DiscountText.text = string.Format(ResourceManager.TextDataPool["SpecialOfferUI_DiscountText"].Value, data.Discount);
            DiscountText.gameObject.SetActive(data.Discount > 0);
            // As in the shop: on the Apple channel only an item without coins counts as remove-ads.
            RemoveAdsObj.SetActive(data.IsRmAd && (!data.IsAppleChannel || data.Gold <= 0));
        }
    }
}
