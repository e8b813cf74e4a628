namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// One "itemId#count" entry of a level or chapter reward.
    /// </summary>
    public class RewardItem
    {
        public int ItemId { get; set; }

        public int Count { get; set; }
    }
}
