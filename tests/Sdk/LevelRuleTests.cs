/*
 * Writes a small level file into a fresh folder so each rule can be checked on a level made for
 * it: the direction a word's cells run, and how the keyboard is built from a pin map, candidate
 * letters and random fill. LoadRules puts that folder ahead of the game's Resources before calling
 * Init with the file's name. The answer check and the save round trip use the game's own file
 * instead.
 */
using System.IO;
using System.Linq;
using BrivaRix.CallaVik.ClimberPlaySDK;
using UnityEngine;
using Xunit;
using static BrivaRix.Tests.Sdk.LevelPlayTests;

namespace BrivaRix.Tests.Sdk
{
    /// <summary>The rules under the jobs: layout and keyboard building in ConfigMgr, the answer check, save and restore.</summary>
    public class LevelRuleTests
    {
        // Ids with no level before them, so no cell is pinned. 1, 3, 5, 7: "CAT" from (5,5) in each direction;
        // 11: a fixed keyboard; 13: candidates trimmed to the length; 15: answer longer than the length; 17: random fill.
        const string Rules = @"{
 ""1"": {""Answer"":""CAT"",""BeginPosX"":5,""BeginPosY"":5,""Direction"":0},
 ""3"": {""Answer"":""CAT"",""BeginPosX"":5,""BeginPosY"":5,""Direction"":1},
 ""5"": {""Answer"":""CAT"",""BeginPosX"":5,""BeginPosY"":5,""Direction"":2},
 ""7"": {""Answer"":""CAT"",""BeginPosX"":5,""BeginPosY"":5,""Direction"":3},
 ""11"": {""Answer"":""CAT"",""KeyboardLen"":3,""KeyboardPinMap"":""C|X|A|T|T"",""KeyboardCouldWord"":""Q""},
 ""13"": {""Answer"":""CAT"",""KeyboardLen"":5,""KeyboardCouldWord"":""X|YZ|C|X""},
 ""15"": {""Answer"":""CAT"",""KeyboardLen"":2,""KeyboardCouldWord"":""X""},
 ""17"": {""Answer"":""CAT"",""KeyboardLen"":5}
}";

        LevelController LoadRules(int id)
        {
            string root = TestEnv.NewFolder();
            File.WriteAllText(Path.Combine(root, "rules.json"), Rules);
            TestEnv.Use(root);
            // Init takes the name without .json; because Use lists root first, these eight levels
            // are found before the game's.
            ClimberPlaySDK.Init("rules");
            return ClimberPlaySDK.GetLevelController(id);
        }

        [Theory]
        [InlineData(1, 5, 7, "TAC")]
        [InlineData(3, 5, 3, "CAT")]
        [InlineData(5, 3, 5, "TAC")]
        [InlineData(7, 7, 5, "CAT")]
        public void AWordRunsFromItsStartToTheEndItsDirectionGives(int id, int endX, int endY, string cellsFromStart)
        {
            // Direction 0 runs to (5,7), 1 to (5,3), 2 to (3,5) and 3 to (7,5); after typing CAT
            // the cells read TAC from the start for directions 0 and 2, so there the C ends up in
            // the end cell.
            LevelController level = LoadRules(id);

            var cells = level.GetTargetLevelPosArray(id);
            Assert.Equal(3, cells.Count);
            Assert.Equal((new Vector2Int(5, 5), new Vector2Int(endX, endY)), (cells[0], cells[2]));
            Assert.Equal(cells, level.GetNowLevelMap().Select(c => c.Pos));
            Type(level, "CAT");
            Assert.True(level.GameSuccessState());
            Assert.Equal(cellsFromStart, string.Concat(level.GetNowLevelMap().Select(c => c.Word)));
        }

        [Theory]
        [InlineData(11, "CXATT", true)]
        [InlineData(13, "ACTYZ", false)]
        [InlineData(15, "ACT", false)]
        public void TheKeyboardIsBuiltFromTheLevelsLetters(int id, string keys, bool inOrder)
        {
            var words = LoadRules(id).GetKeyboardMap().Select(k => k.Word);

            // Unordered rows are sorted first, so only the letters count. Id 11 comes out exactly
            // as its pin map, in order, without its KeyboardLen of 3 or its candidate Q, and id 15
            // keeps all three answer letters though its length is 2, leaving out X.
            Assert.Equal(keys, string.Concat(inOrder ? words : words.OrderBy(w => w)));
        }

        [Fact]
        public void AKeyboardShortOfItsLengthIsFilledWithRandomLetters()
        {
            var words = LoadRules(17).GetKeyboardMap().Select(k => k.Word).ToList();

            Assert.Equal(5, words.Count);
            Assert.All("CAT", c => Assert.Contains(c.ToString(), words));
            // With no candidates, the two keys beyond the answer's letters are random capitals.
            Assert.All(words, w => Assert.InRange(w[0], 'A', 'Z'));
        }

        [Fact]
        public void CheckLevelAnswerTakesOnlyTheLevelsExactAnswer()
        {
            TestEnv.Use();
            ClimberPlaySDK.Init();

            Assert.True(ConfigMgr.Instance.CheckLevelAnswer(1, "TREE"));
            // The check is exact and case-sensitive, bound to the level's id, and false for a
            // level that doesn't exist.
            Assert.False(ConfigMgr.Instance.CheckLevelAnswer(1, "tree"));
            Assert.False(ConfigMgr.Instance.CheckLevelAnswer(2, "TREE"));
            Assert.False(ConfigMgr.Instance.CheckLevelAnswer(6, "TREE"));
        }

        /// <summary>
        /// One string of every cell's id, letter, state and key link, then every key's id, letter
        /// and state, so two controllers compare in a single assertion.
        /// </summary>
        static string State(LevelController level) =>
            string.Join(" ", level.GetNowLevelMap().Select(c => $"{c.Id}:{c.Word}:{c.PlayState}:{c.CharFormKeyboardId}")
                .Concat(level.GetKeyboardMap().Select(k => $"{k.Id}:{k.Word}:{k.State}")));

        [Fact]
        public void ALevelsStateIsSavedAndRestored()
        {
            TestEnv.Use();
            ClimberPlaySDK.Init();
            LevelController level = ClimberPlaySDK.GetLevelController(4);
            Type(level, "O");
            Assert.True(level.HintDiscardLetters());
            Assert.True(level.HintAChar());
            string saved = level.GetSaveData();

            LevelController restored = ClimberPlaySDK.GetLevelController(4);
            // A fresh controller must differ first, or the equality after SetSaveData would prove
            // nothing.
            Assert.NotEqual(State(level), State(restored));
            Assert.True(restored.SetSaveData(saved));

            Assert.Equal(State(level), State(restored));
            Assert.True(restored.GetDiscardState());
            // After the typed O and the hinted letter, R is the only letter left, so solving on
            // the restored controller shows the save carried the play itself.
            Type(restored, "R");
            Assert.True(restored.GameSuccessState());
        }
    }
}
