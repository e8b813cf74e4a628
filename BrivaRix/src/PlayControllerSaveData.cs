/// <summary>
/// Saved play state kept as strings, each holding its own serialized section; ExtraInfo is
/// never written.
/// </summary>
public class PlayControllerSaveData
{
    public string LevelInfo;
    public string GuideInfo;
    public string ExtraInfo;
    public string FinishData;
}
