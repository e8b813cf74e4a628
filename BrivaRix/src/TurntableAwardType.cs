/// <summary>
/// Kind of a prize-wheel slice (column 1 of the wheel table).
/// </summary>
public enum TurntableAwardType
{
    /// <summary>A plain reward.</summary>
    Item = 1,
    /// <summary>A reward for watching a video.</summary>
    RV = 2,
    /// <summary>A coin pack bought through the IAP key in ExtraInfo.</summary>
    Gold = 3,
    Cheats = 4
}
