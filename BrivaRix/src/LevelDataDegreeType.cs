/// <summary>
/// Kind of a row of the level table (column 0).
/// </summary>
public enum LevelDataDegreeType
{
    Pack = 1,
    Chapter = 2,
    Level = 3
}
