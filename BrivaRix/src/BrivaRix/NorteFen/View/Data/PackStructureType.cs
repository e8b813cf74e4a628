namespace BrivaRix.NorteFen.View.Data
{
    /// <summary>
    /// How the pack screen lays out its lists.
    /// </summary>
    public enum PackStructureType
    {
        ExpandLevel
    }
}
