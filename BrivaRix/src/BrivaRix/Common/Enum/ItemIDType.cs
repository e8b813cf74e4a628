namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Item and currency ids; the numbers are stored in saves and config, so keep them fixed. The
    /// code names one item in several ways, so each group shares one value.
    /// </summary>
    public enum ItemIDType
    {
        Null = 0,
        CURRENCY_COIN = 1,
        ITEM_GOLD = CURRENCY_COIN,
        Gold = CURRENCY_COIN,
        Coin = CURRENCY_COIN,
        GoldCoin = CURRENCY_COIN,
        HiGolde = CURRENCY_COIN,
        Golds = CURRENCY_COIN,
        /// <summary>Reveals one letter.</summary>
        TOOL_MAGNIFIER = 2,
        Hint = TOOL_MAGNIFIER,
        /// <summary>Cuts the wrong letters off the keyboard.</summary>
        TOOL_SCISSORS = 3,
        Discard = TOOL_SCISSORS,
        TOOL_CLUE = 4,
        Cule = TOOL_CLUE,
        ITEM_REMOVE_AD = 5,
        RemoveAd = ITEM_REMOVE_AD,
        noAds = ITEM_REMOVE_AD,
        SuperHint = 6,
        Shuffle = 7,
        Compass = 8,
        InfinityHP = 9,
        TOOL_EXTRA_WRNO_NUM = 10,
        TOOL_EXTRA_WRNO_PART = 11,
        TOOL_EXTRA_TIME = 12
    }
}
