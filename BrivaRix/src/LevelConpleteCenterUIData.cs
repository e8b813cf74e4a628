/*
 * Holds reward, clue and answers for a level-complete panel. Unlike the other data classes, it
 * does not implement IUIData.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelConpleteCenterUIData
{
    public int Reward
    {
        get; set;
    }

    public string Clue
    {
        get; set;
    }

    public bool ShowClue
    {
        get; set;
    }

    public List<string> AnswerList
    {
        get; set;
    }
}
