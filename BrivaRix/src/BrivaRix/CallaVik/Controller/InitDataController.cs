using System.Collections.Generic;
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using UnityEngine;

namespace BrivaRix.CallaVik.Controller
{
    /// <summary>
    /// Start-up data of the play screen: the levels from which the hint and discard buttons show,
    /// the card font, and whether the settings offer a music switch.
    /// </summary>
    public class InitDataController : Singleton<InitDataController>
    {
        public Font CardFont { get; set; }

        public int OpenHintLevel { get; private set; }

        public int OpenDiscardLevel { get; private set; }

        public bool ShowMusicSetting { get; private set; }

        /// <summary>
        /// Reads the item-open config, "itemId_openLevel|…" (an item not listed is open from the
        /// start), and hands the table to the game controller for the prize wheel.
        /// </summary>
        public void InitData(IGameController gameController)
        {
            Dictionary<ItemIDType, int> openLevels = new Dictionary<ItemIDType, int>();
            string config = gameController.GetOpenItemConfigString;
            if (!string.IsNullOrEmpty(config))
            {
                foreach (string entry in config.Split('|'))
                {
                    string[] parts = entry.Split('_');
                    if (parts.Length == 2)
                    {
                        openLevels[(ItemIDType)int.Parse(parts[0])] = int.Parse(parts[1]);
                    }
                }
            }
            OpenHintLevel = openLevels.ContainsKey(ItemIDType.Hint) ? openLevels[ItemIDType.Hint] : 0;
            OpenDiscardLevel = openLevels.ContainsKey(ItemIDType.Discard) ? openLevels[ItemIDType.Discard] : 0;
            // The music switch is offered when the game has music.
            ShowMusicSetting = Resources.Load<AudioClip>(gameController.GameBgMusic) != null;
            gameController.SetItemOpenLevel(openLevels);
        }
    }
}
