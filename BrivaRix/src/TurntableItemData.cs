using BrivaRix.Common.Enum;

/// <summary>
/// One slice of the prize wheel, a row of the wheel table.
/// </summary>
public class TurntableItemData
{
    public int ID { get; set; }

    public TurntableAwardType TurntableAwardType { get; set; }

    public ItemIDType ItemIDType { get; set; }

    public int AwardCount { get; set; }

    /// <summary>Relative chance of the slice being picked.</summary>
    public int Weight { get; set; }

    public int ShowIndex { get; set; }

    public string DescribeInfoKey { get; set; }

    public string IconKey { get; set; }

    /// <summary>The IAP key of a coin-pack slice.</summary>
    public string ExtraInfo { get; set; }
}
