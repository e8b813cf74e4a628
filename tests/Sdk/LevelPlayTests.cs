/*
 * Exercises the SDK's LevelController directly on the game's own level file, with no screens. The
 * constructor resets the environment and loads the levels, then each test asks GetLevelController
 * for one level and checks its cells and keys after typing, hints and discards. The helpers pick
 * keys by letter among keys still in Normal state, so typing a letter twice takes two different
 * keys, and Type fails at once if UseKey refuses a key.
 */
using System.Linq;
using BrivaRix.CallaVik.ClimberPlaySDK;
using Xunit;

namespace BrivaRix.Tests.Sdk
{
    /// <summary>The SDK's jobs on the game's own level file: load, type, take back, hint, discard.</summary>
    public class LevelPlayTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets fresh Resources roots, a
        /// new data folder and a reloaded SDK.
        /// </summary>
        public LevelPlayTests()
        {
            TestEnv.Use();
            ClimberPlaySDK.Init();
        }

        /// <summary>
        /// First throws when no Normal key shows that letter, such as when all of them are used or
        /// discarded.
        /// </summary>
        internal static int Key(LevelController level, char letter) =>
            level.GetKeyboardMap().First(k => k.Word == letter.ToString() && k.State == KeyboardStateType.Normal).Id;

        internal static void Type(LevelController level, string letters)
        {
            foreach (char letter in letters)
            {
                Assert.True(level.UseKey(Key(level, letter)));
            }
        }

        /// <summary>
        /// Single throws if the id is absent, so a wrong cell id fails loudly.
        /// </summary>
        internal static WordCellData Cell(LevelController level, int id) => level.GetNowLevelMap().Single(c => c.Id == id);

        internal static KeyboardStateType KeyState(LevelController level, int id) => level.GetKeyboardMap().Single(k => k.Id == id).State;

        [Fact]
        public void InitLoadsTheLevelsAndGetLevelControllerLaysOutOne()
        {
            LevelController level = ClimberPlaySDK.GetLevelController(2);

            Assert.Equal((2, "TOP", "The highest point"), (level.GetLevelId(), level.GetAnswer(), level.GetTheme()));
            // Keys come in id order, so key 0 is the T and keys 1 to 5 are O, P, S, A, N.
            Assert.Equal("TOPSAN", string.Concat(level.GetKeyboardMap().Select(k => k.Word)));
            var map = level.GetNowLevelMap();
            // Level 2's three cells all start in play, only the first filled.
            Assert.Equal(new[] { 400, 401, 402 }, map.Select(c => c.Id));
            Assert.All(map, c => Assert.Equal(CellStateType.WordPlaying, c.State));
            // The cell shared with level 1 starts pinned, linked to the keyboard's T.
            Assert.Equal(("T", CellPlayStateType.WordPin, 0), (map[0].Word, map[0].PlayState, map[0].CharFormKeyboardId));
            Assert.Equal(KeyboardStateType.PinCell, KeyState(level, 0));
            Assert.All(map.Skip(1), c => Assert.Equal(("", CellPlayStateType.WordPlayEmpty), (c.Word, c.PlayState)));
            // Around it: level 1 finished (its free cells read E E R upwards), levels 3-5 blank.
            var round = level.GetRoundMap();
            // Cells 100 to 300 belong to finished level 1, and the rest, from 502 on, to unplayed
            // levels.
            Assert.Equal(new[] { 100, 200, 300, 502, 602, 601, 600, 700, 800 }, round.Select(c => c.Id));
            Assert.Equal("EER", string.Concat(round.Where(c => c.State == CellStateType.WordFinish).Select(c => c.Word)));
            Assert.All(round.Skip(3), c => Assert.Equal((CellStateType.WordUnPlay, ""), (c.State, c.Word)));
            // The game's file has levels 1 to 5 only, so 6 gives null.
            Assert.Null(ClimberPlaySDK.GetLevelController(6));
        }

        [Fact]
        public void TheAnswersKeysTypedOneByOneSolveTheLevel()
        {
            LevelController level = ClimberPlaySDK.GetLevelController(2);
            // Cell 400 carries the T shared with level 1, so the answer keys typed next fill only
            // the free cells.
            Assert.Equal(400, level.GetNowLevelMap().Single(c => c.PlayState == CellPlayStateType.WordPin).Id);

            Assert.False(level.GameSuccessState());
            foreach (int key in level.GetAnswerKeyboardArray())
            {
                level.UseKey(key);
            }

            Assert.True(level.CellFull());
            Assert.True(level.GameSuccessState());
        }

        [Fact]
        public void AWrongWordFillsTheBoardButDoesNotSolveIt()
        {
            LevelController level = ClimberPlaySDK.GetLevelController(1);
            // SEAT fills level 1's four cells with the wrong word.
            Type(level, "SEAT");

            Assert.True(level.CellFull());
            Assert.False(level.GameSuccessState());
            // A full board refuses any further key.
            Assert.False(level.UseKey(Key(level, 'R')));
        }

        [Fact]
        public void AHintPinsTheNextLetterOrMendsTheFirstWrongOne()
        {
            LevelController level = ClimberPlaySDK.GetLevelController(1);

            // On an empty level 1 the hint pins T in cell 400 and ties it to key 0, and a pinned
            // cell can't be cancelled.
            Assert.True(level.HintAChar());
            Assert.Equal(("T", CellPlayStateType.WordPin), (Cell(level, 400).Word, Cell(level, 400).PlayState));
            Assert.Equal(KeyboardStateType.PinCell, KeyState(level, 0));
            Assert.False(level.CancelUseCell(400));

            // A full wrong board: the first wrong letter is mended and the letters after it go back.
            level = ClimberPlaySDK.GetLevelController(1);
            // EESA fills the board with a wrong letter in the first cell, so the hint replaces it
            // with T.
            Type(level, "EESA");
            Assert.True(level.HintAChar());
            Assert.Equal(("T", CellPlayStateType.WordPin), (Cell(level, 400).Word, Cell(level, 400).PlayState));
            Assert.All(new[] { 100, 200, 300 }, id => Assert.Equal(CellPlayStateType.WordPlayEmpty, Cell(level, id).PlayState));
            // Only key 0, the pinned T, stays taken; the E, E, S and A just typed are usable
            // again.
            Assert.Equal(new[] { KeyboardStateType.PinCell }.Concat(Enumerable.Repeat(KeyboardStateType.Normal, 5)), level.GetKeyboardMap().Select(k => k.State));
        }

        [Fact]
        public void ADiscardTakesEveryDecoyOffTheKeyboardOnce()
        {
            LevelController level = ClimberPlaySDK.GetLevelController(1);
            // A is a decoy; typing it first puts it in cell 400, so the discard must also take it
            // back off the board.
            Type(level, "A");
            Assert.False(level.GetDiscardState());

            Assert.True(level.HintDiscardLetters());

            Assert.Equal("TREE", string.Concat(level.GetKeyboardMap().Where(k => k.State == KeyboardStateType.Normal).Select(k => k.Word)));
            Assert.Equal(new[] { 4, 5 }, level.GetKeyboardMap().Where(k => k.State == KeyboardStateType.Discard).Select(k => k.Id));
            Assert.Equal(CellPlayStateType.WordPlayEmpty, Cell(level, 400).PlayState);
            Assert.True(level.GetDiscardState());
            // Discarded keys refuse use, and a second discard on the same level is refused.
            Assert.False(level.UseKey(4));
            Assert.False(level.HintDiscardLetters());
            // The next level, set up on the same controller, starts with its discard unused.
            level.Init(2);
            Assert.False(level.GetDiscardState());
        }
    }
}
