using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BrivaRix.NorteFen;
using com.adjust.sdk;
using SelbeRix.Ads;
using SelbeRix.Ads.CP;
using SelbeRix.Analytics;
using SelbeRix.Notification;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Cross-promotion, notifications, interstitial and banner ads, analytics.</summary>
    public class AdsTests : IDisposable
    {
        /// <summary>
        /// Files sit at the top level of this folder under hash-like names, and cp.json sits in its
        /// v1 subfolder.
        /// </summary>
        static readonly string ServerFolder = Path.Combine(TestEnv.RepoRoot, "stubs", "Services", "CPServer");

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the ports
        /// registered with WebHosts are cleared after every test.
        /// </summary>
        public void Dispose() => WebHosts.Ports.Clear();

        /// <summary>Waits (real time) until every file the server holds is cached under data/hicp and no download runs.</summary>
        static void WaitForDownloads(string data, string server = null)
        {
            // Directory.GetFiles does not recurse, so v1/cp.json is never waited for. Every other
            // file must exist under data/hicp with the same bytes, and FileCP must report no
            // running download. SpinUntil gives up after 10000 ms and returns false, which fails
            // the assert.
            Assert.True(SpinWait.SpinUntil(() => Directory.GetFiles(server ?? ServerFolder).All(f =>
            {
                string cached = Path.Combine(data, "hicp", Path.GetFileName(f));
                return File.Exists(cached) && File.ReadAllBytes(cached).SequenceEqual(File.ReadAllBytes(f));
            }) && FileCP.currentDownloading.Count == 0, 10000));
        }

        /// <summary>From the start screen, taps the keyboard keys of each level's answer, waiting for the next level.</summary>
        static void Play(params int[][] levels)
        {
            // LevelBtn is tapped once, and each later level is entered by answering the one before
            // it.
            Driver.Tap("LevelBtn");
            foreach (int[] keys in levels)
            {
                Game.Answer(keys);
            }
        }

        /// <summary>
        /// Each inner array is one level's keyboard keys, three levels in all; EndChapterOne plays
        /// all three.
        /// </summary>
        static readonly int[][] ChapterOne = { new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2 } };

        [Fact]
        public void CrossPromotionFilesComeOnFirstLaunchAndTheAdBoxPlaysThemOnTheNext()
        {
            CPServer.Start(ServerFolder);
            string data = null;
            // The boot log must show the config request; data receives the new data folder that
            // Boot returns.
            Assert.Contains("cp-server: POST /v1/cp 200 {\"Aid\":\"BrivaRix\",\"Version\":1", Game.Logged(() => data = Game.Boot()));
            WaitForDownloads(data);
            Assert.True(File.Exists(Path.Combine(data, "hicp", "hicp", "hicp.txt")));
            // The files arrived during this first launch, so the start screen has no box item yet.
            Assert.False(Game.Shows("HiCPAdBoxItem/AdBoxItemUI(Clone)"));

            // Booting on the same folder reuses the cache written above.
            Game.Boot(data);
            // The box item is tapped only after this round trip from Level through Map back Home.
            Driver.Tap("LevelBtn");
            Driver.Tap("MapBtn");
            Driver.Tap("HomeBtn");
            Assert.False(Game.Shows("btnClose"));
            var seen = new List<string>();
            CPService.Instance.OnInstallClicked += id => seen.Add("install " + id);
            CPService.Instance.OnAdClosed += id => seen.Add("closed " + id);

            // The first box item opens u1, and the player then sits under UIRoot beside StartUI.
            Assert.Contains("ads: cross-promotion ad shown u1", Game.Logged(() => Driver.Tap("HiCPAdBoxItem/AdBoxItemUI(Clone)")));
            // The ad player sits under the game's own UI root, beside its windows.
            Assert.True(Game.Shows("UIRoot/AdPlayerController(Clone)/btnClose") && Game.Shows("btnDownload") && Game.Shows("UIRoot/View/StartUI"));
            // A second item, tapped from Content while the player is open, switches the player to
            // u2.
            Assert.Contains("ads: cross-promotion ad shown u2", Game.Logged(() => Driver.Tap("Content/AdBoxItemUI(Clone)")));
            Driver.Tap("btnDownload");
            Driver.Tap("btnClose");
            // Both the install and the close events carry the id of the ad shown last, u2, in that
            // order.
            Assert.Equal(new[] { "install u2", "closed u2" }, seen);
            Assert.False(Game.Shows("btnClose"));
            Game.NoErrors();
        }

        [Fact]
        public void CachedFilesFailingTheirMd5AreDroppedAndAnEmptyAnswerUsesTheCachedConfig()
        {
            CPServer.Start(ServerFolder);
            string data = Game.Boot();
            WaitForDownloads(data);
            string icon = Path.Combine(data, "hicp", "4d47e55124766c0f6497609b6df33242.png");
            // Overwriting the cached icon with "x" changes its bytes.
            File.WriteAllText(icon, "x");
            string empty = TestEnv.NewFolder();
            Directory.CreateDirectory(Path.Combine(empty, "v1"));
            File.WriteAllText(Path.Combine(empty, "v1", "cp.json"), "");
            // The next launch gets an empty cp.json from this second server.
            CPServer.Start(empty);

            Game.Boot(data);
            Driver.Tap("LevelBtn");
            Driver.Tap("MapBtn");
            Driver.Tap("HomeBtn");
            string log = Game.Logged(() => Driver.Tap("HiCPAdBoxItem/AdBoxItemUI(Clone)"));
            // Even with the empty answer, u2 still shows as the first ad and u1 does not.
            Assert.Contains("ads: cross-promotion ad shown u2", log);
            Assert.DoesNotContain("ads: cross-promotion ad shown u1", log);
            Assert.True(SpinWait.SpinUntil(() => FileCP.currentDownloading.Count == 0, 10000));
            // Once no download runs, the icon is either gone or no longer holds "x".
            Assert.False(File.Exists(icon) && File.ReadAllText(icon) == "x");
        }

        [Fact]
        public void BeforeAnyCrossPromotionAdIsReadyThereAreNoBoxItemsAndNoAdPlays()
        {
            CPServer.Start(ServerFolder);
            WaitForDownloads(Game.Boot());
            // A first launch: the files came after the config, so no unit was ready then and none is prepared.
            Assert.Empty(CPService.Instance.GetAdBoxItems());
            // Asking the player directly for u1 must not open it either.
            AdPlayerController.Instance.PlayAd(new AdUnit { AdUnitId = "u1", AdResouces = new AdResouces { Video = "f29edb3051653f1df64b1952e362a412.mp4" } });
            Driver.Wait(1);
            Assert.False(Game.Shows("btnClose"));
            Game.NoErrors();
        }

        [Fact]
        public void AFileTheServerCannotSendLeavesNoFileInTheCache()
        {
            string server = TestEnv.NewFolder();
            Directory.CreateDirectory(Path.Combine(server, "v1"));
            File.Copy(Path.Combine(ServerFolder, "v1", "cp.json"), Path.Combine(server, "v1", "cp.json"));
            // The copy keeps cp.json and leaves out one video.
            foreach (string file in Directory.GetFiles(ServerFolder).Where(f => !f.EndsWith("3e319962b233436683d869832765feb5.mp4")))
            {
                File.Copy(file, Path.Combine(server, Path.GetFileName(file)));
            }
            CPServer.Start(server);
            string data = Game.Boot();
            // Passing the copied folder means only files the server holds are waited for.
            WaitForDownloads(data, server);
            Assert.False(File.Exists(Path.Combine(data, "hicp", "3e319962b233436683d869832765feb5.mp4")));
        }

        [Fact]
        public void FiveRemindersAt19hAndTheSettingsSwitchTurnsThemOffAndOn()
        {
            string data = Game.Boot();
            // Ids 1001 to 1005 match these day offsets in order.
            int[] days = { 1, 3, 6, 10, 15 };
            Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005 }, LocalNotifyServices.Scheduled.Keys.OrderBy(k => k));
            for (int i = 0; i < days.Length; i++)
            {
                // The scheduled text ends in "in Nd Nh Nm", which the regex reads as a delay from
                // now. For id 1001 the delay must land within 2 minutes of tomorrow at 19:00.
                Match m = Regex.Match(LocalNotifyServices.Scheduled[1001 + i], @"\|.+ in (\d+)d (\d+)h (\d+)m$");
                DateTime at = DateTime.Now + new TimeSpan(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), 0);
                Assert.True(Math.Abs((DateTime.Today.AddDays(days[i]).AddHours(19) - at).TotalMinutes) < 2, LocalNotifyServices.Scheduled[1001 + i]);
            }

            Driver.Tap("SettingsBtn");
            Driver.Tap("NotificationOpenBtn");
            // After NotificationOpenBtn is tapped, NotificationCloseBtn shows in its place.
            Assert.True(Game.Shows("NotificationCloseBtn"));
            Driver.Quit();
            Game.Boot(data);
            // The choice outlives a quit and relaunch: no reminder is scheduled.
            Assert.Empty(LocalNotifyServices.Scheduled);

            Driver.Tap("SettingsBtn");
            Driver.Tap("NotificationCloseBtn");
            // Tapping NotificationCloseBtn schedules all five again and stores NotifyEnabled as 1.
            Assert.Equal(5, LocalNotifyServices.Scheduled.Count);
            Assert.Equal(1, PlayerPrefs.GetInt("NotifyEnabled"));
            Game.NoErrors();
        }

        /// <summary>What the ads service was asked while the action ran, a call a line.</summary>
        static List<string> Ads(Action action)
            => Game.Logged(action).Split('\n').Where(l => l.StartsWith("ads: ")).Select(l => l.Substring(5).TrimEnd('\r')).ToList();

        /// <summary>Boots a new user on a config whose ad field is replaced, plays chapter 1 and taps Next;
        /// returns what the ads service was asked.</summary>
        static List<string> EndChapterOne(string adConfig)
        {
            string root = TestEnv.NewFolder();
            string file = Path.Combine(TestEnv.GameResources, "AppParams_BrivaRix.json");
            // Only the text between the # signs is replaced, so the file must still hold that
            // exact default for the swap to happen.
            File.WriteAllText(Path.Combine(root, "AppParams_BrivaRix.json"), File.ReadAllText(file).Replace("#1_2_30|3_3_60|4_1_0#", "#" + adConfig + "#"));
            List<string> calls = Ads(() =>
            {
                // A new data folder makes a new user, and root supplies the edited AppParams file.
                Game.Boot(TestEnv.NewFolder(), root);
                Play(ChapterOne);
            });
            // During the chapter the last banner call is a top banner.
            Assert.Equal("show banner TOP", calls.Last(c => c.Contains("banner")));
            // The Next tap's calls are added after the chapter's, so callers see both in order.
            calls.AddRange(Ads(() => Driver.Tap("NextBtn")));
            return calls;
        }

        [Fact]
        public void BannerShowsFromLevelTwoAndTheChapterEndShowsAnInterstitialUnderIt()
        {
            List<string> calls = EndChapterOne("1_2_30|3_3_0|4_1_10");
            // The first banner call of the whole run is a hide.
            Assert.Equal("hide banner", calls.First(c => c.Contains("banner")));
            int shown = calls.IndexOf("interstitial shown and closed ''");
            Assert.True(shown > 0);
            // The banner is hidden before the interstitial and comes back at BottomCenter after
            // it.
            Assert.Equal(new[] { "hide banner", "show banner BottomCenter" },
                new[] { calls.Take(shown).Last(c => c.Contains("banner")), calls.Skip(shown).First(c => c.Contains("banner")) });
            // After chapter one, Next leads to level 4.
            Assert.Equal("Level 4", Game.Text("PlayUI/TopMoveLayer/TopTipsUI/CurrentLevelTxt"));
            Game.NoErrors();
        }

        [Fact]
        public void InterstitialWaitsOutItsCooldownCountedFromLaunch()
        {
            // This config differs from the previous test's only in its middle field, 3_3_60
            // against 3_3_0, and with it no interstitial is asked for.
            Assert.DoesNotContain(EndChapterOne("1_2_30|3_3_60|4_1_10"), c => c.StartsWith("interstitial"));
            Game.NoErrors();
        }

        [Fact]
        public void AnalyticsFollowLevelsTutorialCoinsAndItems()
        {
            Game.Boot();
            Play(ChapterOne[0], ChapterOne[1]);
            Driver.Tap("HintBtn");
            // Only the first level's begin event passes this filter, and the tutorial events come
            // after it.
            Assert.Equal(new[] { "LogLevelBegin {levelId=1,beginType=6,coin=200,maxLevelId=1}", "LogStartTutorial", "LogCompleteTutorial" },
                TrackService.Events.Where(e => e.StartsWith("LogLevelBegin") || e.Contains("Tutorial")));
            // Each of the two finished levels logs one LogLevelEnd 5 event.
            Assert.Equal(2, TrackService.Events.Count(e => e.StartsWith("LogLevelEnd 5 {duration=")));
            Assert.Contains("LogItemGot CURRENCY_COIN 10 4", TrackService.Events);
            // The hint tap logs the last event.
            Assert.StartsWith("LogItemUsed 2 1 2 ", TrackService.Events.Last());
            Game.NoErrors();
        }

        [Fact]
        public void AdjustJsonArrayAddsIndexesRemovesEnumeratesAndPrints()
        {
            var array = new JSONArray();
            // A string key does not name a slot, so that value is appended, and index 9, past the
            // end, appends as well.
            array.Add(1);
            array["key ignored"] = "a";
            array[9] = true;
            // Index 0 is in range, so 1 is replaced by 2.
            array[0] = 2;
            // Reading a missing index compares equal to null.
            Assert.True(array[5] == null);
            Assert.Equal("[ 2, \"a\", true ]", array.ToString());
            Assert.Equal("a", (string)array.Remove(1));
            // Removing an index past the end gives null and changes nothing.
            Assert.Null(array.Remove(7));
            Assert.Equal(new[] { "2", "true" }, array.Cast<JSONNode>().Select(n => n.Value));
            Assert.Equal(2, array.Count);
        }
    }
}
