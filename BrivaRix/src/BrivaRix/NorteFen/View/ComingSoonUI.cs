/*
 * A window whose OK button sends the player to an earlier screen chosen by the current game UI
 * type: PackUI for the STARTUI_PACKUI_LEVELUI flow and StartUI for the STARTUI_LEVELUI flow.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.UIFramework;
using BrivaRix.Data;
using SelbeRix.Ads.CP;

namespace BrivaRix.NorteFen.View
{
    public class ComingSoonUI : UIWindowBase
    {
        [SerializeField]
        private Button BtnOk;

        private void Start()
        {
            BtnOk.onClick.AddListener(() =>
            {
                switch (MonoSingleton<GameViewController>.Instance.GetGameUIType())
                {
                    case GameUIType.STARTUI_PACKUI_LEVELUI:
                        MonoSingleton<GameViewController>.Instance.Show("PackUI");
                        break;
                    case GameUIType.STARTUI_LEVELUI:
                        MonoSingleton<GameViewController>.Instance.Show("StartUI");                   
                        break;
                    // Any other UI type gives the OK button no effect.
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Needs no setup, because the button is wired in Start.
        /// </summary>
        public override void UIInit()
        {

        }
    }
}
