/*
 * Lets the game controller drive the play screen's logic without knowing its class. Keys, Clue and
 * the display flags carry the same names as the members of IGameController.
 */
using System;
using System.Collections.Generic;
using BrivaRix.Common.Enum;

namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// The play screen's logic as the game controller sees it.
    /// </summary>
    public interface IPlayController
    {
        void Init(IGameController gameController);

        void PlayGame();

        void PauseGame();

        void EndGame();

        void CloseView();

        bool IsHasOpretion(int levelID);

        /// <summary>
        /// The outcome of the item use comes back through the callback, not a return value.
        /// </summary>
        void UseItem(ItemIDType type, Action<bool> UseState);

        string GetSaveString();

        List<string> Keys { get; }

        LevelCompleteUIType LevelCompleteUIType { get; }

        string Clue { get; }

        bool IsShowClue { get; }

        bool IsShowProcessBar { get; }
    }
}
