/*
 * Results of one finished level; the three word lists start empty rather than null, and LevelId
 * starts at 1.
 */
using System.Collections.Generic;
public class FinishResultData
{
    public int LevelId = 1;
    public string ThemeInfo = string.Empty;
    public List<string> Answer = new List<string>();
    public List<string> ChooseWord = new List<string>();
    public List<string> ChooseExtra = new List<string>();
    public int TryNumber;
    public int PlayTime;
    public int MaxComboTimes;
}
