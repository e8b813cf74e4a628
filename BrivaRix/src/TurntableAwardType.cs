/// <summary>
/// Kind of a prize-wheel slice (column 1 of the wheel table). The wheel and the reward window
/// name the same kinds differently, so each group shares one value.
/// </summary>
public enum TurntableAwardType
{
    /// <summary>A plain reward.</summary>
    Item = 1,
    Turntable = Item,
    /// <summary>A reward for watching a video.</summary>
    RV = 2,
    Video = RV,
    /// <summary>A coin pack bought through the IAP key in ExtraInfo.</summary>
    Gold = 3,
    Shop = Gold,
    GemOrMoney = Gold,
    IAP = Gold,
    Cheats = 4
}
