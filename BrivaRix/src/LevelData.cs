using System.Collections.Generic;
using BrivaRix.Common.Enum;

/// <summary>
/// One row of the level table: a pack, chapter or level, told apart by Degree.
/// </summary>
public class LevelData
{
    public LevelDataDegreeType Degree { get; set; }

    /// <summary>Packs are 1000xx, chapters 2000xx, levels 300000 + level id.</summary>
    public int SubjectId { get; set; }

    public int ParentSubjectId { get; set; }

    public string Name { get; set; }

    public string Describtion { get; set; }

    public string BgResourcesId { get; set; }

    public List<RewardItem> RewardItemList { get; set; }

    public string Color { get; set; }

    public int Tone { get; set; }
}
