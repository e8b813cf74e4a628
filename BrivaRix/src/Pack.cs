using System.Collections.Generic;

/// <summary>
/// A pack row with its chapters.
/// </summary>
public class Pack
{
    public LevelData PackInfo { get; set; }

    public List<Chapter> ChapterDataList { get; set; }
}
