/*
 * At start-up, builds a GameController from a new PlayController over the play view singleton, the
 * game view singleton, a new AdClient and the CPService singleton. It then hands that controller
 * to GameManager.GameInit.
 */
using BrivaRix.NorteFen.View;
using SelbeRix.Ads;
using SelbeRix.Ads.CP;
using UnityEngine;

namespace BrivaRix.NorteFen {
    /// <summary>
    /// 游戏入口：创建控制器并交给GameManager
    /// </summary>
    public class GameLauncher : MonoBehaviour {

        public void Start() {
            GameController gameController = new GameController(new PlayController(PlayViewController.Instance), GameViewController.Instance, new AdClient(), CPService.Instance);
            GameManager.Instance.GameInit(gameController);
        }
    }
}
