/// <summary>
/// Singleton holding ExtraFullNumber, five numbers kept as one pipe-separated string.
/// </summary>
public class GameDefaultDataController : Singleton<GameDefaultDataController>
{
    public string ExtraFullNumber = "10|20|30|40|50";
}
