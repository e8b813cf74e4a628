/*
 * Checks the daily reward box, the mini and full prize wheels, the settings window, the back door
 * and the Facebook connect button, booting each time on a data folder seeded with chosen
 * PlayerPrefs. The local Boot writes a copy of the shipped remote parameters into an extra
 * Resources folder that is searched first. Unless fastVideo is set, that copy slows rewarded
 * video, so tests that tap video buttons pass true. Results are read from screen text, saved
 * PlayerPrefs, analytics events and the error output that Game.Logged captures. Several tests quit
 * and boot again on the same folder to check what persists.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using BrivaRix.NorteFen;
using BrivaRix.UIFramework;
using SelbeRix.Analytics;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Daily reward, coming soon, prize wheels, settings, back door and Facebook connect.</summary>
    public class RewardTests
    {
        /// <summary>Boots on a data folder holding these PlayerPrefs (int or string values); without
        /// fastVideo the remote parameters give rewarded video a 10 s cooldown, so none is ready at first.</summary>
        static string Boot(bool fastVideo, params (string Key, object Value)[] prefs)
        {
            string data = Game.NewData(prefs);
            string parameters = TestEnv.NewFolder();
            string defaults = File.ReadAllText(Path.Combine(TestEnv.GameResources, "AppParams_BrivaRix.json"));
            // The Replace only changes the text if the shipped file holds that token; otherwise
            // both branches write the same parameters.
            File.WriteAllText(Path.Combine(parameters, "AppParams_BrivaRix.json"), fastVideo ? defaults : defaults.Replace("|4_1_0#", "|4_1_10#"));
            Game.Boot(data, parameters);
            return data;
        }

        /// <summary>
        /// The short form always boots with the slow video cooldown.
        /// </summary>
        static string Boot(params (string, object)[] prefs) => Boot(false, prefs);

        static (string, object) Max(int level) => ("MaxCurrentLevel", level);

        static (string, object) Current(int level) => ("CurrentLevel", level);

        /// <summary>The daily reward was taken just now, so it does not open at the start.</summary>
        static (string, object) Claimed => ("DailyLastDT", DateTime.UtcNow.ToString());

        static void Tap(params string[] paths)
        {
            foreach (string path in paths) Driver.Tap(path);
        }

        /// <summary>
        /// Read as text, unlike the int in the play tests, so checks here compare strings.
        /// </summary>
        static string Coins => Game.Text("GoleCountTxt");

        [Fact]
        public void InChapterTwoThePlayerOpensADailyBoxAndClaimsItsCoinsOncePerDay()
        {
            // Reaching chapter two opens the daily box at boot. Before a box is picked there is no
            // OK button.
            string data = Boot(Max(4), Current(4));
            Assert.True(Game.Shows("DailyRewardSelectUI"));
            Assert.False(Game.Shows("OkBtn"));

            Driver.Tap("RewardToggleList[1]");
            Driver.Wait(3);
            // The gift is random, so only its set of values is checked; a gift of 40, for example,
            // brings coins to 240.
            int gift = int.Parse(Game.Text("DailyRewardSelectUI/GoldText").TrimStart('+'));
            Assert.Contains(gift, new[] { 35, 40, 45 });
            Assert.Equal("Pick a gift!", Game.Text("DescribeText"));
            Driver.Tap("normalPoint/OkBtn");
            Driver.Wait(2);
            Assert.Equal((200 + gift).ToString(), Coins);
            Assert.NotEqual("", PlayerPrefs.GetString("DailyLastDT"));
            Driver.Quit();

            // A second boot on the same day, with DailyLastDT now saved, keeps the box shut.
            Game.Boot(data);
            Assert.False(Game.Shows("DailyRewardSelectUI"));
            Game.NoErrors();
        }

        /// <summary>The box is claimed with one region setting and the game started again with another,
        /// whose calendar and date order differ.</summary>
        [Fact]
        public void TheDailyBoxStaysClaimedAfterTheRegionSettingChanges()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                string data = Boot(Max(4), Current(4));
                Driver.Tap("RewardToggleList[1]");
                Driver.Wait(3);
                Driver.Tap("normalPoint/OkBtn");
                Driver.Wait(2);
                Driver.Quit();

                // th-TH uses a different default calendar, so the box staying shut shows the saved
                // claim time is read the same way under it.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Game.Boot(data);
                Assert.False(Game.Shows("DailyRewardSelectUI"));
                Game.NoErrors();
            }
            finally
            {
                // Restored in finally so later code on this thread keeps its culture even if an
                // assert fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheDailyBoxIsSmallerForAPoorPlayerAndAVideoDoublesIt()
        {
            // With only 50 coins in PlayerData the gift is smaller (25 or 30) and the plain OK
            // button is hidden, leaving the doubling video. fastVideo makes that video ready at
            // once.
            Boot(true, Max(4), Current(4), ("MusicEnable", 1), ("SoundEnable", 1),
                ("PlayerData", "{\"GoldCoin\":50,\"TOOL_CLUE\":0,\"TOOL_MAGNIFIER\":3,\"Discard\":1,\"TOOL_EXTRA_WRNO_NUM\":0,\"TOOL_EXTRA_WRNO_PART\":0,\"TOOL_EXTRA_TIME\":0,\"ITEM_REMOVE_AD\":0}"));
            Driver.Tap("RewardToggleList[0]");
            Driver.Wait(3);
            int gift = int.Parse(Game.Text("DailyRewardSelectUI/GoldText").TrimStart('+'));
            Assert.Contains(gift, new[] { 25, 30 });
            Assert.False(Game.Shows("normalPoint/OkBtn"));
            Assert.Equal("x2", Game.Text("RVBtn/timeupText"));
            Driver.Tap("rvPoint/RVBtn");
            Driver.Wait(2);
            // A gift of 25, for example, gives 50 + 50 = 100. OkBtn2 after the video adds nothing
            // more.
            Assert.Equal((50 + 2 * gift).ToString(), Coins);
            Driver.Tap("rvPoint/OkBtn2");
            Assert.Equal((50 + 2 * gift).ToString(), Coins);
            Game.NoErrors();
        }

        /// <summary>A tap makes the video button breathe, but not while the window has its effect switched off.</summary>
        [Fact]
        public void TheDailyBoxVideoButtonBreathesOnATapOnlyWhileItsEffectIsOn()
        {
            Boot(true, Max(4), Current(4));
            Driver.Tap("RewardToggleList[0]");
            Driver.Wait(3);
            Transform button = HiUIManager.Instance.UIRoot.transform.Find("Window/DailyRewardSelectUI/rvPoint/RVBtn");
            BreathEffect effect = button.GetComponent<BreathEffect>();
            Assert.True(effect.enabled);
            // onClick is invoked directly on the Button, bypassing Driver.Tap.
            button.GetComponent<Button>().onClick.Invoke();
            Driver.Wait(0.1f);
            Assert.True(button.localScale.x > 1.05f);

            // The wait lets the first breath end before the second click is checked.
            Driver.Wait(1);
            effect.enabled = false;
            // The effect is off only during the click and is back on before the wait. So a scale
            // still at 1 shows the click itself was ignored, not that a running breath was paused.
            button.GetComponent<Button>().onClick.Invoke();
            effect.enabled = true;
            Driver.Wait(0.1f);
            Assert.Equal(1f, button.localScale.x);
        }

        /// <summary>Level 2 is TOP with T given: S and A fill it wrong, A is taken back and typed again.</summary>
        static void TwoWrongWords()
        {
            // In level 2's keyboard, cells 3 and 4 hold S and A. Tapping 402 takes A back, and
            // retyping it makes the second wrong word.
            Tap("KeyboardCell[3]/BackgroundImage", "KeyboardCell[4]/BackgroundImage", "NowLevelParent/402/BackgroundImage", "KeyboardCell[4]/BackgroundImage");
            Assert.Equal("A", Game.Text("NowLevelParent/402/InfoLabel"));
        }

        [Fact]
        public void TwoWrongWordsBringTheMiniWheelWhichOpensThePrizeWheel()
        {
            Boot(true, Max(2), Current(2));
            Driver.Tap("LevelBtn");
            TwoWrongWords();
            // The second wrong word brings up the mini wheel's button.
            Assert.True(Game.Shows("TurntableMiniUI/animationPoint/ShowTurntableBtn"));

            Driver.Tap("ShowTurntableBtn");
            Assert.Equal("20 Coins", Game.Text("itemPrefab[0]/rewardText"));
            Assert.Equal("$1.99", Game.Text("itemPrefab[5]/costPriceText"));
            Assert.Equal("Free x2", Game.Text("itemPrefab[7]/rewardText"));
            // Stopping the wheel closes it and opens the free coins window; one show of the mini
            // wheel is counted and saved.
            Driver.Tap("stopBtn");
            Assert.False(Game.Shows("TurntableUI"));
            Assert.True(Game.Shows("FreeCoinsFromTurntableUI"));
            Assert.Equal(1, PlayerPrefs.GetInt("TurntableMiniCount"));
            Game.NoErrors();
        }

        [Fact]
        public void TheMiniWheelStaysAwayAfterTwoShowsOnALevelOrOnAnOlderLevel()
        {
            // A saved count of 2 keeps the mini wheel away even after two wrong words.
            Boot(true, Max(2), Current(2), ("TurntableMiniCount", 2));
            Driver.Tap("LevelBtn");
            TwoWrongWords();
            Assert.False(Game.Shows("ShowTurntableBtn"));

            // Level 2 replayed from the map when level 3 is the newest.
            Boot(true, Max(3), Current(2));
            // Opening pack 2 from the map replays level 2 while MaxCurrentLevel is 3.
            Tap("LevelBtn", "MapBtn", "PackItem2/HasPassedBtn");
            Assert.Equal("The highest point(3)", Game.Text("ThemeLabel"));
            TwoWrongWords();
            Assert.False(Game.Shows("ShowTurntableBtn"));
            Game.NoErrors();
        }

        [Fact]
        public void SettingsTurnMusicAndSoundOffAndOpenPrivacySupportAndRating()
        {
            string data = Boot();
            Driver.Tap("SettingsBtn");
            Driver.Tap("MusicOpenBtn");
            Assert.True(Game.Shows("MusicMuteBtn"));
            // Each toggle is saved at once, as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("MusicEnable"));
            Driver.Tap("SoundOpenBtn");
            Assert.True(Game.Shows("SoundMuteBtn"));
            Assert.Equal(0, PlayerPrefs.GetInt("SoundEnable"));

            Driver.Tap("PrivacyPolicyBtn");
            Assert.Equal("https://example.invalid/privacy", Game.Text("UIWebView/UrlText"));
            Driver.Tap("UIWebView/CloseBtn");
            // Logged captures the text written to Console.Error while the tap runs.
            Assert.Contains("consent: manage my data shown", Game.Logged(() => Driver.Tap("ManageMyDataBtn")));
            Driver.Tap("OprStrpoUI/CloseBtn");
            // MaskBtn closes the settings window. None of these taps plays audio, since sound is
            // now off.
            string log = Game.Logged(() => Tap("EmailUSBtn", "RateBtn", "MaskBtn"));
            Assert.Contains("support: support desk shown", log);
            Assert.Contains("rate: store rating asked", log);
            Assert.DoesNotContain("audio play", log);
            Assert.False(Game.Shows("SettingsUI"));
            Driver.Quit();

            // With music saved as off, the second boot doesn't start the background track;
            // unmuting starts it.
            Assert.DoesNotContain("audio play BgMusic", Game.Logged(() => Game.Boot(data)));
            Driver.Tap("SettingsBtn");
            Assert.True(Game.Shows("MusicMuteBtn"));
            Assert.Contains("audio play BgMusic", Game.Logged(() => Driver.Tap("MusicMuteBtn")));
            Game.NoErrors();
        }

        [Fact]
        public void ThirtyTapsOpenTheBackDoorWhosePasswordComesFromTheRemoteParameters()
        {
            Boot();
            Driver.Tap("SettingsBtn");
            // 29 taps open nothing; the 30th opens the back door window.
            for (int i = 0; i < 29; i++) Driver.Tap("BackDoorBtn");
            Assert.False(Game.Shows("BackDoorUI(Clone)"));
            Driver.Tap("BackDoorBtn");
            Driver.Type("PasswordInfd", "letme");
            Driver.Tap("LoginBtn");
            // A wrong password leaves the command panel hidden; the next entry, padded with
            // spaces, logs in.
            Assert.False(Game.Shows("ExecuteBtn"));
            Driver.Type("PasswordInfd", " LetMeIn ");
            Driver.Tap("LoginBtn");

            Driver.Type("CommandInfd", "AddCoin");
            Driver.Tap("ExecuteBtn");
            Driver.Type("ParamInfd", "100");
            // Execute is pressed once with only the command and again after the parameter is
            // typed. The logged call shows the command in lower case with its parameter.
            string log = Game.Logged(() => Driver.Tap("ExecuteBtn"));
            Assert.Contains("backdoor: call addcoin 100", log);
            Driver.Type("CommandInfd", "gotolevel");
            Driver.Type("ParamInfd", "3");
            Driver.Tap("ExecuteBtn");
            // gotolevel 3 saves MaxCurrentLevel as 4.
            Assert.Equal(4, PlayerPrefs.GetInt("MaxCurrentLevel"));
            Tap("CloseBtn", "MaskBtn");
            Driver.Wait(1);
            // 200 + 100 = 300, shown once the windows close.
            Assert.Equal("300", Coins);
            Game.NoErrors();

            // With no tester code stored, an empty password does not log in.
            Game.Boot(Game.NewData(), Game.ParamsWith("bdcode", _ => ""));
            Driver.Tap("SettingsBtn");
            for (int i = 0; i < 30; i++) Driver.Tap("BackDoorBtn");
            Driver.Tap("LoginBtn");
            Assert.False(Game.Shows("ExecuteBtn"));
        }

        [Fact]
        public void FacebookConnectGivesThreeHundredCoinsOnceAndLogsOut()
        {
            Boot();
            Tap("SettingsBtn", "FacebookBtn");
            Assert.False(Game.Shows("SettingsUI"));
            Assert.False(Game.Shows("FaceBookLoadingUI"));
            // The connect reward is paid at once: 200 + 300 = 500, and HasGetConnectReward is
            // saved as 1.
            Assert.Equal("500", Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("HasGetConnectReward"));
            Assert.Contains(TrackService.Events, e => e.Contains("CompletedRegistration"));

            // Tapping the button while connected asks to log out, and Yes confirms without leaving
            // a loading window.
            Tap("SettingsBtn", "FacebookBtn", "LogOutVerifyUIObj/YesButton");
            Assert.False(Game.Shows("FaceBookLoadingUI"));
            // Logged out, the button connects again instead of asking to log out, and pays nothing more.
            Assert.Contains("facebook: log in", Game.Logged(() => Tap("FacebookBtn")));
            Assert.False(Game.Shows("SettingsUI"));
            Assert.False(Game.Shows("LogOutVerifyUIObj"));
            Assert.Equal("500", Coins);
            Game.NoErrors();
        }
    }
}
