using BrivaRix.Common.Enum;

namespace Common
{
    /// <summary>
    /// Item ids as the billing side names them.
    /// </summary>
    public static class BillingItemIDCode
    {
        public const ItemIDType GOLD_COINS = ItemIDType.Gold;
    }
}
