/*
 * Drives the game through its levels as a player would: it taps element paths on the rendered
 * screen, then reads back label text, saved PlayerPrefs and logged analytics events. Most tests
 * start with ToLevel, which boots a new user and solves each earlier level with fixed key taps.
 * Those tests therefore depend on the shipped level data and on each boot starting the game with
 * fresh statics. Some tests quit or pause, then boot again on the same data folder to check what
 * the second run restores. Coin totals chain across levels: 200 at the start, 210 after level 2,
 * and 280 after the chapter ends at level 3.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrivaRix.UIFramework;
using SelbeRix.Analytics;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Playing the levels: board, keys, tools, completion and rewards, guide, saving, clearance.</summary>
    public class PlayTests
    {
        /// <summary>Taps the first key showing this letter.</summary>
        static void Key(string letter)
        {
            // First throws if no keyboard cell shows the letter, and takes the earliest screen
            // line when several do. Matching the line's end keeps the letter from matching a
            // longer label.
            string line = Driver.Screen().Split('\n').First(l => l.Contains("KeyboardCell[") && l.EndsWith("/InfoLabel = \"" + letter + "\""));
            // Cutting from KeyboardCell[ up to /InfoLabel turns a line such as
            // ...KeyboardCell[3]/BackgroundImage/InfoLabel = "S" into the tappable path
            // KeyboardCell[3]/BackgroundImage.
            string path = line.Substring(line.IndexOf("KeyboardCell["));
            Driver.Tap(path.Substring(0, path.IndexOf("/InfoLabel")));
        }

        /// <summary>
        /// Read from the play screen's top bar, so it only works while the play UI shows. int.Parse
        /// throws if the label holds anything but a number.
        /// </summary>
        static int Coins => int.Parse(Game.Text("PlayUI/TopMoveLayer/TopTipsUI/GoleCountTxt"));

        /// <summary>A new user plays from the start screen up to the start of the level.</summary>
        static string ToLevel(int level)
        {
            // Each call makes a new user on a new data folder, which is returned so a test can
            // boot a second run on it.
            string data = Game.Boot();
            Driver.Tap("LevelBtn");
            // Level 1 returns before the tutorial's first step is dismissed, so a test can still
            // see that step.
            if (level == 1) return data;
            // These taps solve level 1 under the tutorial: HideButton dismisses its first step,
            // then T and R are tapped by letter and cells 2 and 3 by index.
            Driver.Tap("HideButton");
            Key("T");
            Key("R");
            Driver.Tap("KeyboardCell[2]/BackgroundImage");
            Driver.Tap("KeyboardCell[3]/BackgroundImage");
            // Level 2 is solved with O and P, and level 3 with M and A. Level 3 ends the chapter,
            // so its rate prompt is closed and Next pressed before level 4 shows. Level 4 is
            // solved with A and R.
            if (level > 2)
            {
                Key("O");
                Key("P");
            }
            if (level > 3)
            {
                Key("M");
                Key("A");
                Driver.Tap("RateUI/CloseBtn");
                Driver.Tap("NextBtn");
            }
            if (level > 4)
            {
                Key("A");
                Key("R");
            }
            // Confirms the walk ended on the requested level, so a change in level data or end
            // screens fails here rather than in the test body.
            Assert.Equal("Level " + level, Game.Text("PlayUI/TopMoveLayer/TopTipsUI/CurrentLevelTxt"));
            return data;
        }

        [Fact]
        public void StartLevelShowsClueKeyboardToolsTopBarAndBoard()
        {
            ToLevel(2);
            Assert.Equal("The highest point(3)", Game.Text("ThemeLabel"));
            Assert.Equal(new[] { "T", "O", "P", "S", "A", "N" }, Enumerable.Range(0, 6).Select(i => Game.Text("KeyboardCell[" + i + "]/BackgroundImage/InfoLabel")));
            Assert.True(Game.Shows("HintBtn") && Game.Shows("DiscardBtn") && Game.Shows("CleanInputBtn"));
            Assert.Equal("3", Game.Text("HintItemNumberLabel"));
            Assert.Equal("1", Game.Text("DiscardItemNumberLabel"));
            // The level 1 tutorial leaves the new user's 200 coins untouched.
            Assert.Equal(200, Coins);
            Assert.Contains("LogLevelBegin {levelId=1,beginType=6,coin=200,maxLevelId=1}", TrackService.Events);
            // The board: the shared letter is pinned, the words before are shown, the ones after are blank.
            Assert.Equal("T", Game.Text("NowLevelParent/400/InfoLabel"));
            Assert.True(Game.Shows("NowLevelParent/401/BackgroundImage") && Game.Shows("NowLevelParent/402/BackgroundImage"));
            Assert.Equal("R", Game.Text("RoundLevelParent/300/InfoLabel"));
            Assert.Equal("E", Game.Text("RoundLevelParent/100/InfoLabel"));
            Assert.True(Game.Shows("RoundLevelParent/502/BackgroundImage"));
            // Cards of later words show a background but no letter label until they are reached.
            Assert.False(Game.Shows("RoundLevelParent/502/InfoLabel"));
            Game.NoErrors();
        }

        [Fact]
        public void TypingFillsCardsInOrderAndAWrongWordShowsTheErrorGuide()
        {
            ToLevel(2);
            Key("S");
            // Each key fills the next empty card of the current word: 401, then 402, after the
            // pinned 400.
            Assert.Equal("S", Game.Text("NowLevelParent/401/InfoLabel"));
            Key("A");
            Assert.Equal("A", Game.Text("NowLevelParent/402/InfoLabel"));
            // Filling every card with a wrong word brings up the error guide instead of ending the
            // level.
            Assert.Equal("Not quite. Tap a letter on the board to take it back.", Game.Text("TalkInfoLabel"));
            Assert.Equal("OK", Game.Text("SureButton/CloseButtonLabel"));
            Driver.Tap("SureButton");
            Assert.False(Game.Shows("TalkInfoLabel"));
            // The wrong word leaves the player on level 2.
            Assert.Equal("Level 2", Game.Text("CurrentLevelTxt"));
        }

        [Fact]
        public void TappingATypedCardGivesItsLetterBackButNotAPinnedOne()
        {
            ToLevel(2);
            Key("S");
            // Tapping a typed card clears its letter; tapping the pinned card at 400 changes
            // nothing.
            Driver.Tap("NowLevelParent/401/BackgroundImage");
            Assert.False(Game.Shows("NowLevelParent/401/InfoLabel"));
            Driver.Tap("NowLevelParent/400/BackgroundImage");
            Assert.Equal("T", Game.Text("NowLevelParent/400/InfoLabel"));
            // With 401 cleared, O and P spell the word, and the level moves on to 3.
            Key("O");
            Key("P");
            Assert.Equal("Level 3", Game.Text("CurrentLevelTxt"));
        }

        /// <summary>The card objects on the board (active), or in the whole scene with the pool's.</summary>
        static int Cards(bool all) => HiUIManager.Instance.UIRoot.GetComponentsInChildren<CardCellController>(all).Length
            + (all ? GameObject.Find("GameObjectPool").GetComponentsInChildren<CardCellController>(true).Length : 0);

        [Fact]
        public void EachNewBoardTakesItsCardsFromThePool()
        {
            // Level 4's board holds 12 active cards, and the scene counted with the pool also
            // holds 12. So the earlier boards' cards were reused rather than left beside new ones.
            ToLevel(4);
            Assert.Equal(12, Cards(false));
            Assert.Equal(12, Cards(true));
            Game.NoErrors();
        }

        [Fact]
        public void LevelWithAStarPaysItsCoinsAndOpensTheNextLevel()
        {
            ToLevel(2);
            Key("O");
            Key("P");
            Assert.Equal("It shows the way(3)", Game.Text("ThemeLabel"));
            // 210 is the starting 200 plus the 10 shown in AddNumberLabel.
            Assert.Equal(210, Coins);
            Assert.Equal("+10", Game.Text("AddNumberLabel"));
            Assert.Contains("LogItemGot CURRENCY_COIN 10 4", TrackService.Events);
            // After level 2, CurrentLevel reads 2 and MaxCurrentLevel reads 3. A level that
            // doesn't end a chapter shows no LevelCompleteUI.
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
            Assert.Equal(3, PlayerPrefs.GetInt("MaxCurrentLevel"));
            Assert.False(Game.Shows("LevelCompleteUI"));
        }

        [Fact]
        public void ChapterEndShowsLevelCompleteAndNextOpensTheNextChapter()
        {
            ToLevel(3);
            Key("M");
            Key("A");
            // The wait lets the completion screen come up.
            Driver.Wait(2);
            Assert.Equal("Level 3 Complete!", Game.Text("JieSuan_01/Text"));
            Assert.Equal("+70", Game.Text("RewarCoinObjNum"));
            // GoldText already shows 280, which is the 210 on hand plus the 70 chapter reward.
            Assert.Equal("280", Game.Text("GoldText"));
            // The rate prompt of level 3 takes the video offer's place.
            Assert.True(Game.Shows("RateUI") && Game.Shows("NextBtn"));
            Assert.False(Game.Shows("RVBtn"));
            Driver.Tap("RateUI/CloseBtn");
            Driver.Tap("NextBtn");
            Assert.Equal("Shoulder to hand(3)", Game.Text("ThemeLabel"));
            Assert.Equal(280, Coins);
            // Finishing the chapter saves HaveRewardLevelId as 4.
            Assert.Equal(4, PlayerPrefs.GetInt("HaveRewardLevelId"));
            Game.NoErrors();
        }

        [Fact]
        public void LastLevelVideoTriplesTheRewardThenComingSoonAndAReplayPaysNothing()
        {
            string data = ToLevel(5);
            Key("S");
            Key("E");
            Driver.Wait(2);
            Assert.Equal("Level 5 Complete!", Game.Text("JieSuan_01/Text"));
            // At the last level the video offer replaces Next. +330 is three times the 110 level
            // reward, and GoldText stays at 280 until the video is watched.
            Assert.Equal("+330", Game.Text("RVAddNumberLabel"));
            Assert.Equal("Claim x3", Game.Text("RVTitleLabel"));
            Assert.True(Game.Shows("RVNextBtn"));
            Assert.False(Game.Shows("NextBtn"));
            Assert.Equal("280", Game.Text("GoldText"));
            Driver.Tap("RVBtn");
            Driver.Wait(2);
            // 280 + 330 = 610.
            Assert.Equal(610, Coins);
            Assert.Contains("LogItemGot CURRENCY_COIN 330 3", TrackService.Events);
            Assert.True(Game.Shows("ComingSoonUI/BtnOk"));
            // Clearing the last level saves both ComingSoon and GameClearance as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("ComingSoon"));
            Assert.Equal(1, PlayerPrefs.GetInt("GameClearance"));
            Driver.Quit();

            // The second run on the same data opens the daily reward first; the test closes it,
            // and level 5 still shows.
            Game.Boot(data);
            Driver.Tap("DailyRewardSelectUI/CloseBtn");
            Assert.Equal("Level 5", Game.Text("StartUI/LevelText"));
            Assert.Equal("Level 5", Game.Text("TopTipsUI(Clone)/CurrentLevelTxt"));
            Driver.Tap("LevelBtn");
            Key("S");
            Key("E");
            Assert.Equal("Level 5 Complete!", Game.Text("JieSuan_01/Text"));
            // The replay pays nothing: no reward line shows, coins stay at 610, and ComingSoon
            // counts up to 2.
            Assert.False(Game.Shows("RewarCoinObjNum"));
            Assert.Equal(2, PlayerPrefs.GetInt("ComingSoon"));
            Driver.Tap("NextBtn");
            Assert.True(Game.Shows("ComingSoonUI/BtnOk"));
            Assert.Equal(610, Coins);
            Game.NoErrors();
        }

        /// <summary>With a video multiplier of 1 the chapter end offers a flat bonus (of 0 coins here).</summary>
        [Fact]
        public void NoThanksToAFlatVideoBonusPaysTheLevelReward()
        {
            // The edited parameters sit in an extra folder that is searched before the game's own,
            // so this BrivaRix_Config wins. The Replace changes nothing if the shipped config
            // lacks that token.
            string parameters = Game.ParamsWith("BrivaRix_Config", config => config.Replace("|1_3|", "|1_1|"));
            // Starting at level 5 with no PlayerData saved gives the 200 starting coins.
            Game.Boot(Game.NewData(("MaxCurrentLevel", 5), ("CurrentLevel", 5)), parameters);
            Driver.Tap("DailyRewardSelectUI/CloseBtn");
            Driver.Tap("LevelBtn");
            Key("S");
            Key("E");
            Driver.Wait(2);
            Assert.Equal("+110", Game.Text("RewarCoinObjNum"));
            Driver.Tap("RVNextBtn");
            // The long wait lets the flat bonus and reward animations finish before coins are
            // read.
            Driver.Wait(6);
            // 200 + 110 = 310.
            Assert.Equal(310, Coins);
            // No coin event ends in 3, unlike the one logged for the tripled video reward.
            Assert.DoesNotContain(TrackService.Events, e => e.StartsWith("LogItemGot CURRENCY_COIN") && e.EndsWith(" 3"));
            Game.NoErrors();
        }

        [Fact]
        public void HintPinsALetterCleanClearsTypedLettersAndDiscardHidesDecoys()
        {
            ToLevel(4);
            Key("O");
            // Level 4's current word uses the 600 cards; O fills 600.
            Assert.Equal("O", Game.Text("NowLevelParent/600/InfoLabel"));
            // The hint pins the next letter, R, at 601, and takes one of the three hints from
            // stock.
            Driver.Tap("HintBtn");
            Assert.Equal("R", Game.Text("NowLevelParent/601/InfoLabel"));
            Assert.Equal("2", Game.Text("HintItemNumberLabel"));
            // Clean clears only typed letters; the hinted R stays pinned.
            Driver.Tap("CleanInputBtn");
            Assert.False(Game.Shows("NowLevelParent/600/InfoLabel"));
            Assert.Equal("R", Game.Text("NowLevelParent/601/InfoLabel"));
            Driver.Tap("DiscardBtn");
            // Reads every keyboard label's quoted letter and sorts them, so the check ignores key
            // order.
            string[] keys = Driver.Screen().Split('\n').Where(l => l.Contains("KeyboardCell[") && l.Contains("/InfoLabel = ")).Select(l => l.Split('"')[1]).OrderBy(k => k).ToArray();
            Assert.Equal(new[] { "A", "M", "R" }, keys);
            Assert.Equal("80", Game.Text("DiscardCostLabel"));
            Assert.Contains(TrackService.Events, e => e.StartsWith("LogItemUsed 3 1 0"));
            // Coins stay at 280 because the discard came from stock rather than at the 80-coin
            // price.
            Assert.Equal(280, Coins);
            Game.NoErrors();
        }

        [Fact]
        public void AHintThatSolvesTheLevelKeepsThePlayScreenLockedBehindLevelComplete()
        {
            ToLevel(3);
            // Two hints fill level 3's remaining letters and end the chapter. While the complete
            // screen shows, the top bar's settings button opens nothing.
            Driver.Tap("HintBtn");
            Driver.Tap("HintBtn");
            Assert.Equal("Level 3 Complete!", Game.Text("JieSuan_01/Text"));
            Driver.Tap("PlayUI/TopMoveLayer/TopTipsUI/SettingsBtn");
            Assert.False(Game.Shows("SettingsUI"));
        }

        [Fact]
        public void ToolsUseStockFirstThenCoinsAndOpenTheShopWhenUnaffordable()
        {
            string data = ToLevel(2);
            Driver.Tap("DiscardBtn");
            Driver.Tap("DiscardBtn");
            Assert.Equal("80", Game.Text("DiscardCostLabel"));
            // After two discards at level 2 the coins are still 200, so neither was paid for with
            // coins.
            Assert.Equal(200, Coins);
            Driver.Quit();
            // After Quit, PlayerPrefs still hold what the last run saved, and that data is edited
            // before the next boot.
            string items = PlayerPrefs.GetString("PlayerData");
            // The edits depend on the exact JSON text. Different spacing or values would leave
            // PlayerData unchanged, and the later coin checks would fail.
            PlayerPrefs.SetString("PlayerData", items.Replace("\"GoldCoin\":200", "\"GoldCoin\":100").Replace("\"TOOL_MAGNIFIER\":3", "\"TOOL_MAGNIFIER\":0"));
            PlayerPrefs.Save();

            Game.Boot(data);
            Driver.Tap("LevelBtn");
            // With no magnifier left in stock, the hint costs 60 coins.
            Assert.Equal("60", Game.Text("HintCostLabel"));
            Driver.Tap("HintBtn");
            Assert.Equal("O", Game.Text("NowLevelParent/401/InfoLabel"));
            // 100 - 60 = 40.
            Assert.Equal(40, Coins);
            Driver.Tap("HintBtn");
            // 40 coins can't pay for a 60-coin hint, so the shop opens and 402 stays empty.
            Assert.True(Game.Shows("ShopUI"));
            Assert.False(Game.Shows("NowLevelParent/402/InfoLabel"));
            Assert.Equal(40, Coins);
        }

        [Fact]
        public void HeightGaugeClimbsWithEachLevelAndMovesOnAtANewChapter()
        {
            ToLevel(2);
            // At level 2 the gauge spans 0m to 10m with the marker at 6m. Each level moves the
            // marker 2m, and the chapter end shifts the span to 10m–12m with the marker at 10m.
            Assert.Equal("0m", Game.Text("BottomCtrl/InfoLabel"));
            Assert.Equal("10m", Game.Text("TopCtrl/InfoLabel"));
            Assert.Equal("6m", Game.Text("MoveCtrl/InfoLabel"));
            Key("O");
            Key("P");
            Assert.Equal("8m", Game.Text("MoveCtrl/InfoLabel"));
            Key("M");
            Key("A");
            Driver.Tap("RateUI/CloseBtn");
            Driver.Tap("NextBtn");
            Assert.Equal("10m", Game.Text("BottomCtrl/InfoLabel"));
            Assert.Equal("12m", Game.Text("TopCtrl/InfoLabel"));
            Assert.Equal("10m", Game.Text("MoveCtrl/InfoLabel"));
        }

        [Fact]
        public void TutorialGuidesLevelOneLetterByLetterThenCloses()
        {
            ToLevel(1);
            Assert.Equal("Read the clue and spell the word!", Game.Text("TalkInfoLabel"));
            Assert.Equal("Tap To Continue", Game.Text("TapToContinueLabel"));
            Driver.Tap("HideButton");
            Assert.Equal("Tap the letter the arrow points at.", Game.Text("TalkInfoLabel"));
            // Each step of the guide waits for the key the arrow points at.
            Key("T");
            // While the level-1 guide runs, a typed letter cannot be taken back.
            Driver.Tap("NowLevelParent/400/BackgroundImage");
            Assert.Equal("T", Game.Text("NowLevelParent/400/InfoLabel"));
            Assert.Equal("Tap the letter the arrow points at.", Game.Text("TalkInfoLabel"));
            Key("R");
            Driver.Tap("KeyboardCell[2]/BackgroundImage");
            // Tutorial completion is logged only on the last key, which also ends level 1.
            Assert.DoesNotContain("LogCompleteTutorial", TrackService.Events);
            Driver.Tap("KeyboardCell[3]/BackgroundImage");
            Assert.False(Game.Shows("TalkInfoLabel"));
            Assert.Contains("LogStartTutorial", TrackService.Events);
            Assert.Contains("LogCompleteTutorial", TrackService.Events);
            Assert.Equal("Level 2", Game.Text("CurrentLevelTxt"));
            Game.NoErrors();
        }

        /// <summary>A returning player with no tutorial saved replays level 1: the pointing step has no arrow target.</summary>
        [Fact]
        public void ATutorialReplayedFromTheMapShowsItsStepsWithoutAnArrow()
        {
            // Saved levels with no tutorial flag make the level 1 pack on the map replay the
            // tutorial.
            Game.Boot(Game.NewData(("MaxCurrentLevel", 3), ("CurrentLevel", 2)));
            Driver.Tap("LevelBtn");
            Driver.Tap("MapBtn");
            Driver.Tap("PackItem1/HasPassedBtn");
            Driver.Tap("HideButton");
            Assert.Equal("Tap the letter the arrow points at.", Game.Text("TalkInfoLabel"));
            Game.NoErrors();
            // A single key press closes the replayed guide.
            Key("T");
            Assert.False(Game.Shows("TalkInfoLabel"));
        }

        [Fact]
        public void LosingFocusSavesTheBoardAndTheNextLaunchRestoresIt()
        {
            string data = ToLevel(2);
            Driver.Tap("HintBtn");
            // Pause stands in for the app losing focus, which saves the board with the hinted O.
            // No Quit happens before the next boot.
            Driver.Pause();

            Game.Boot(data);
            Assert.Equal("Level 2", Game.Text("StartUI/LevelText"));
            Driver.Tap("LevelBtn");
            Assert.Equal("O", Game.Text("NowLevelParent/401/InfoLabel"));
            Assert.False(Game.Shows("NowLevelParent/402/InfoLabel"));
            // The used hint stays used: 2 of 3 are left.
            Assert.Equal("2", Game.Text("HintItemNumberLabel"));
            // The restored level logs a beginType different from the 6 a fresh start logs.
            Assert.Contains("LogLevelBegin {levelId=2,beginType=5,coin=200,maxLevelId=2}", TrackService.Events);
            // Only P is needed, since O came back with the board.
            Key("P");
            Assert.Equal("Level 3", Game.Text("CurrentLevelTxt"));
        }
    }
}
