/// <summary>
/// Saved play state kept as four strings, each holding its own serialized section.
/// </summary>
public class PlayControllerSaveData
{
    public string LevelInfo;
    public string GuideInfo;
    public string ExtraInfo;
    public string FinishData;
}
