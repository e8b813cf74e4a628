/// <summary>
/// What triggers a guide; the number is the EventType of the guide config.
/// </summary>
public enum GuideEventType
{
    LevelEvent = 0,
    ErrorWordEvent = 1,
    ExtraEvent = 2
}
