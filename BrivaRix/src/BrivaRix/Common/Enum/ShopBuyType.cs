namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Purchase kind of a shop item; parsed from field 3 of an IAP var_name, where a value above 0
    /// marks a one-time product.
    /// </summary>
    public enum ShopBuyType
    {
        Nomal = 0,
        OnlyOnce = 1
    }
}
