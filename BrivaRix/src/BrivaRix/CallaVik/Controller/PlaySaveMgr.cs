using SelbeRix.Ads.CP;

namespace BrivaRix.CallaVik.Controller
{
    /// <summary>
    /// Keeps the board of the level in play: the play controller registers here, and when the app
    /// goes to the background (where it may be killed) its state is written to PlayerPrefs through
    /// PlayController.SaveData. PlayController.Init reads it back.
    /// </summary>
    public class PlaySaveMgr : MonoSingleton<PlaySaveMgr>
    {
        private PlayController playController;

        public void SetPlayController(PlayController controller)
        {
            playController = controller;
        }

        private void OnApplicationPause(bool isPause)
        {
            if (isPause && playController != null)
            {
                playController.SaveData();
            }
        }
    }
}
