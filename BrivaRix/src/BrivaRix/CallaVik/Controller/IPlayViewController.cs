namespace BrivaRix.CallaVik.Controller
{
    /// <summary>
    /// The play screen's view as PlayController drives it.
    /// </summary>
    public interface IPlayViewController
    {
        void Init(PlayController gamePlayCtrl);

        /// <summary>Reloads the current level into the view.</summary>
        void Init();

        void ShowPlayWindow();

        void LockTouce(bool isLock);

        void Close();
    }
}
