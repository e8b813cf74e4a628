/// <summary>
/// Kind of a waiting window; the code sets none yet.
/// </summary>
public enum WaitUIType
{
}
