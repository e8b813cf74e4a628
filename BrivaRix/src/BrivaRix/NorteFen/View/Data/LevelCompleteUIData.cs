/*
 * Carries what a level-complete window shows: pack progress, level id, reward, an optional clue
 * with its answers, and rewarded-video options. All members are plain settable values with no
 * checks, and AnswerList stays null unless assigned.
 */
using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Data;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class LevelCompleteUIData : IUIData
    {
        public int PackId
        {
            get; set;
        }

        public int PackLevelCount 
        {
            get; set;
        }

        public int PackLevelProgress
        {
            get; set;
        }

        /// <summary>
        /// Only a flag. PackLevelCount and PackLevelProgress are stored whether or not the bar is
        /// shown.
        /// </summary>
        public bool IsShowProgressBar
        {
            get; set;
        }

        public LevelCompleteUIType LevelCompleteUIType
        {
            get; set;
        }

        public int LevelId
        {
            get;set;
        }

        public int Reward
        {
            get; set;
        }

        public bool ShowClue
        {
            get;set;
        }

        public string Clue
        {
            get;set;
        }

        public List<string> AnswerList
        {
            get; set;
        }

        public bool NeedShowRV;

        public int RVAddTimes { get; set; }
        public int RVAddNumber { get; set; }
    }
}
