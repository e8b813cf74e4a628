/// <summary>
/// Kind of a waiting window; it has no members.
/// </summary>
public enum WaitUIType
{
}
