/// <summary>
/// Kind of a row of the level table (column 0). The pack screen names the same kinds by
/// difficulty, so each pair shares one value.
/// </summary>
public enum LevelDataDegreeType
{
    Pack = 1,
    Common = Pack,
    Chapter = 2,
    Medium = Chapter,
    Level = 3,
    Difficult = Level
}
