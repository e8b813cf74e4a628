using System.Collections.Generic;

/// <summary>
/// A chapter row with its levels in SubjectId order, the first and last of them.
/// </summary>
public class Chapter
{
    public LevelData ChapterInfo { get; set; }

    public List<LevelData> LevelDataList { get; set; }

    public LevelData MinLevel { get; set; }

    public LevelData MaxLevel { get; set; }
}
