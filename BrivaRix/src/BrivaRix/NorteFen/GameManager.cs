/*
 * Holds the game controller passed to GameInit, initializes it, and asks it to save whenever the
 * app loses focus or quits; before GameInit runs, those events save nothing.
 */
using BrivaRix.Common.Enum;
using BrivaRix.Common.Interface;
using BrivaRix.MiniGame;
using UnityEngine;
using SelbeRix.Ads.CP;

namespace BrivaRix.NorteFen {
    public class GameManager : MonoSingleton<GameManager> {

        private IGameController gameController;

        public void Start() {

        }

        public void GameInit(IGameController gameController) {
            Debug.Log("GameManager Init");
            // The controller is stored before Init runs, so later focus or quit events reach the
            // same instance.
            this.gameController = gameController;
            this.gameController.Init();
        }

        private void OnApplicationFocus(bool isFocus) {
            if (isFocus) {

            } else {
                if (gameController != null) {
                    gameController.Save();
                }
            }
        }

        private void OnApplicationQuit() {
            if (gameController != null) {
                gameController.Save();
            }
        }
    }
}
