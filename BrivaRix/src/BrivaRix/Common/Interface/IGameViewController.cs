namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// The view side that the game controller drives: it opens windows by name.
    /// </summary>
    public interface IGameViewController
    {
        void Init(IGameController gameController);

        void Show(string uiName);
    }
}
