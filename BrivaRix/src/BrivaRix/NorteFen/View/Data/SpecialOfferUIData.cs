/*
 * Holds one special offer's IAP key, remove-ads flag, gold, price text, discount and channel flag.
 * Every member is an auto-property with no checks.
 */
namespace BrivaRix.NorteFen.View.Data
{
    /// <summary>
    /// 
    /// 注意,这个类没有Id,只能根据IapKey查找
    /// 
    /// 
    /// </summary>
    public class SpecialOfferUIData : IUIData
    {
        public string IapKey
        {
            get; set;
        }
        public bool IsRmAd
        {
            get; set;
        }
        public int Gold
        {
            get; set;
        }
        public string Price
        {
            get; set;
        }
        /// <summary>
        /// Discount is a float here, unlike the int Discount on ShopItemData.
        /// </summary>
        public float Discount
        {
            get; set;
        }
        public bool IsAppleChannel
        {
            get; set;
        }
    }
}
