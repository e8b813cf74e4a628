/*
 * Bundles what the pack window needs: gold, current level id, the structure type, and lists of
 * packs, chapters and levels. The list properties and the Current fields stay null until the
 * caller sets them.
 */
using System.Collections.Generic;
using BrivaRix.Data;
using BrivaRix.NorteFen.View;
using UnityEngine;

namespace BrivaRix.NorteFen.View.Data
{
    public class PackUIData : IUIData
    {
        public int Gold
        {
            get; set;
        }

        public int CurrLevelId
        {
            get; set;
        }

        public PackStructureType PackStructureType
        {
            get; set;
        }

        public List<Pack> PackList
        {
            get; set;
        }

        public List<Chapter> ChapterList
        {
            get; set;
        }

        public List<LevelData> LevelList
        {
            get; set;
        }

        public LevelData CurrentLevel;
        public Chapter CurrentChapter;
        public Pack CurrentPack;
    }
}
