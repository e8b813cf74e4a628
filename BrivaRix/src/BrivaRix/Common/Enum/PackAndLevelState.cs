namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// Lock state of a pack or level on the map.
    /// </summary>
    public enum PackAndLevelState
    {
        UnLock
    }
}
