/*
 * Drives the booted game through taps and waits, then checks what the screen, the saved
 * preferences, the item store and the tracking log show. Each test starts from Game.Boot, either
 * fresh or with saved data built by Game.NewData. Returning builds a player at a given level whose
 * daily box was already taken today. A purchase tap is unpaid unless IAPService.PayNextPurchase is
 * called before it, so one test can check both outcomes in turn. Every test ends with
 * Game.NoErrors, so an error logged along the way fails it even when all its assertions held.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.IO;
using BrivaRix.Common.Enum;
using BrivaRix.NorteFen.View;
using SelbeRix.Analytics;
using SelbeRix.IAP;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Map, shop, free coins, special offer, restore, top bar and rate prompt.</summary>
    public class ShopTests
    {
        /// <summary>A returning player whose newest level is maxLevel, with today's daily box taken.</summary>
        private static string Returning(int maxLevel, params string[] bought)
        {
            // CurrentLevel is set one below MaxCurrentLevel, so Returning(4) saves 4 and 3.
            // DailyLastDT is written with the invariant culture so the saved time has the same
            // text under any locale.
            var prefs = new List<(string, object)> { ("MaxCurrentLevel", maxLevel), ("CurrentLevel", maxLevel - 1), ("DailyLastDT", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)) };
            // Each name in bought becomes a preference set to 1, the value a paid one-time pack
            // leaves behind (see coins500 after the paid shop purchase).
            prefs.AddRange(bought.Select(key => (key, (object)1)));
            string data = Game.NewData(prefs.ToArray());
            Game.Boot(data);
            // The one-second wait lets the start screen's popups appear, such as the special offer
            // that Returning(4) callers close or check right away.
            Driver.Wait(1);
            // The same data string is returned so a caller can boot it again after Driver.Quit.
            return data;
        }

        [Fact]
        public void MapListsLevelsAndReplaysAPassedOne()
        {
            Game.Boot();
            Driver.Tap("LevelBtn");
            // Solving level 1 raises the newest level to 2, which the begin event below reports as
            // maxLevelId=2.
            Game.Answer(0, 1, 2, 3);
            Driver.Tap("MapBtn");
            Assert.Equal("2", Game.Text("PackUI/content/PackItem2/LevelNumText"));
            // Level 2's replay button is live while level 3's is disabled, since 3 is past the
            // newest level.
            Assert.DoesNotContain("PackItem2/HasPassedBtn (disabled)", Driver.Screen());
            Assert.Contains("PackItem3/HasPassedBtn (disabled)", Driver.Screen());

            Driver.Tap("PackItem1/HasPassedBtn");
            Assert.Equal("It has a trunk and leaves(4)", Game.Text("PlayUI/ThemeLabel"));
            // Replaying from the map still logs a begin event, with the untouched 200 coins.
            Assert.Contains("LogLevelBegin {levelId=1,beginType=4,coin=200,maxLevelId=2}", TrackService.Events);
            Game.NoErrors();
        }

        [Fact]
        public void MapOpenedAgainKeepsOneEffectPerChapterBackground()
        {
            Returning(4);
            // Returning(4) opens on the special offer, which must be closed before the level
            // button can be tapped.
            Driver.Tap("SpecialOfferUI/CloseBtn");
            Driver.Tap("LevelBtn");
            for (int i = 0; i < 3; i++)
            {
                // Later rounds go back into level 4 from the map and open the map again, so the
                // map opens three times in all.
                if (i > 0) Driver.Tap("PackItem4/HasPassedBtn");
                Driver.Tap("MapBtn");
                Driver.Wait(2);
            }
            // The backgrounds of the first opening came back from the pool for the third.
            PackBg[] bgs = BrivaRix.UIFramework.HiUIManager.Instance.UIRoot.GetComponentsInChildren<PackBg>();
            Assert.Equal(2, bgs.Length);
            foreach (PackBg bg in bgs)
            {
                // Instantiated copies get a (Clone) suffix, so exactly one per background means
                // reopening the map added no second effect to a pooled background.
                Assert.Equal(1, Enumerable.Range(0, bg.transform.childCount).Count(c => bg.transform.GetChild(c).name.EndsWith("(Clone)")));
            }
            Game.NoErrors();
        }

        [Fact]
        public void MapOfAClearedGameEndsWithComingSoon()
        {
            // Levels 1 to 5 are played and GameClearance is set, so every real level is behind the
            // player.
            Game.Boot(Game.NewData(("MaxCurrentLevel", 5), ("CurrentLevel", 5), ("GameClearance", 1), ("DailyLastDT", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture))));
            Driver.Tap("LevelBtn");
            Driver.Tap("MapBtn");
            Assert.Equal("6", Game.Text("PackItem6/LevelNumText"));
            // The map still lists a sixth item; tapping it opens the coming-soon panel instead of
            // a level.
            Driver.Tap("PackItem6/HasPassedBtn");
            Assert.True(Game.Shows("ComingSoonUI/BtnOk"));
            Game.NoErrors();
        }

        [Fact]
        public void ShopPurchaseUnpaidChangesNothingPaidGrantsCoinsAndRemovesAds()
        {
            Game.Boot();
            Driver.Tap("ShopBtn");
            Assert.Equal("$1.99", Game.Text("ShopItem2/PriceText"));
            Assert.Equal("500", Game.Text("ShopItem2/GoldText"));
            Assert.Equal("20% OFF", Game.Text("ShopItem2/DiscountText"));

            // The unpaid tap is logged and leaves the coins at 200 and the item still buyable.
            Assert.Contains("iap: purchase coins500: not paid", Game.Logged(() => Driver.Tap("ShopItem2/BuyBtn")));
            Assert.Equal("200", Game.Text("GoleCountTxt"));
            Assert.True(Game.Shows("ShopItem2/BuyBtn"));

            IAPService.PayNextPurchase();
            Driver.Tap("ShopItem2/BuyBtn");
            // The wait gives the paid grant time to reach the counter: 200 + 500 = 700.
            Driver.Wait(3);
            Assert.Equal("700", Game.Text("GoleCountTxt"));
            Assert.Equal(1, PlayerPrefs.GetInt("coins500"));
            Assert.Equal(1, GameViewController.Instance.GetItemDB()[ItemIDType.RemoveAd]);
            // The one-time coin pack and the plain remove-ads item leave the list.
            Assert.False(Game.Shows("ShopItem2/BuyBtn"));
            Assert.False(Game.Shows("ShopItem1/BuyBtn"));
            Assert.True(Game.Shows("ShopItem3/BuyBtn"));
            Game.NoErrors();
        }

        [Fact]
        public void FreeCoinsFromRVTipInLevelAndAfterTheShop()
        {
            Game.Boot();
            Driver.Tap("LevelBtn");
            Game.Answer(0, 1, 2, 3);
            // Level 1 is solved first, so the free-coin button is tapped outside a level's opening
            // state.
            Driver.Tap("FreeCoinBtn");
            Assert.Equal("Watch a video to get 30 coins!", Game.Text("RVTipUI/text"));
            Driver.Tap("RVTipUI/movePanel/WatchBtn");
            Driver.Wait(3);
            Assert.Equal("230", Game.Text("GoleCountTxt"));
            // After one watched video the tip's watch button is gone, so the 30 coins can't be
            // taken twice from it.
            Assert.False(Game.Shows("RVTipUI/movePanel/WatchBtn"));

            Driver.Tap("ShopBtn");
            // Closing the shop offers another 30 coins, taking the total from 230 to 260.
            Driver.Tap("ShopUI/CloseBtn");
            Assert.Equal("+30", Game.Text("FreeCoinsFromShopUI/RewardNumberLabel"));
            Driver.Tap("FreeCoinsFromShopUI/WatchBtn");
            Driver.Wait(3);
            Assert.Equal("260", Game.Text("GoleCountTxt"));
            Assert.Contains("LogItemGot CURRENCY_COIN 30 8", TrackService.Events);
            Game.NoErrors();
        }

        /// <summary>The wheel's prize window: one panel per slice kind (Turntable_BrivaRix.txt).</summary>
        [Theory]
        [InlineData(3, "WatchUI/WatchBtn", "+100", 300)]
        [InlineData(3, "WatchUI/CloseBtn", "+100", 200)]
        [InlineData(2, "Watchx2UI/WatchX2Btn", "+50", 350)]
        [InlineData(2, "Watchx2UI/CloseBtn", "+50", 250)]
        [InlineData(1, "GetUI/GetBtn", "+20", 220)]
        [InlineData(6, "BuyUI/BuyBtn", "+500", 200)]
        public void WheelPrizePanelsPayByKind(int slice, string button, string label, int coins)
        {
            Game.Boot();
            Driver.Tap("LevelBtn");
            // The window is opened directly with one slice's data, skipping the spin; the slice
            // number picks which of the four panels shows.
            GameViewController.Instance.Show("FreeCoinsFromTurntableUI", GameViewController.Instance.GetFreeCoinsFromTurntableUIData(slice));
            Driver.Wait(0.5f);
            string panel = button.Split('/')[0];
            Assert.Equal(label, Game.Text(panel + "/RewardNumberLabel"));
            // Exactly one of the four panels is up for any slice.
            Assert.Single(new[] { "WatchUI", "Watchx2UI", "GetUI", "BuyUI" }, p => Game.Shows(p + "/CloseBtn"));
            Driver.Tap(button);
            Driver.Wait(3);
            // From 200 coins: the single-watch panel pays only when watched (300 against 200), the
            // doubling panel pays 50 even when closed and ends at 350 when watched, the plain
            // prize adds 20, and the buy panel's unpaid tap adds nothing.
            Assert.Equal(coins, GameViewController.Instance.GetItemDB()[ItemIDType.Gold]);
            Game.NoErrors();
        }

        /// <summary>The remote parameters offer the hint slice doubled: closing its panel gives the one hint and closes the window.</summary>
        [Fact]
        public void ADoubledHintPrizeClosesItsWindow()
        {
            // Appending 4_2 beside 2_3 and 5_2 in BrivaRix_Config is what makes slice 4 open the
            // Watchx2UI panel checked below.
            string parameters = Game.ParamsWith("BrivaRix_Config", config => config.Replace("#2_3|5_2#", "#2_3|5_2|4_2#"));
            Game.Boot(Game.NewData(), parameters);
            Driver.Tap("LevelBtn");
            GameViewController.Instance.Show("FreeCoinsFromTurntableUI", GameViewController.Instance.GetFreeCoinsFromTurntableUIData(4));
            Driver.Wait(0.5f);
            Assert.Equal("+1", Game.Text("Watchx2UI/RewardNumberLabel"));
            // Closing instead of watching still gives the single hint, and the whole wheel window
            // goes away.
            Driver.Tap("Watchx2UI/CloseBtn");
            Driver.Wait(1);
            Assert.False(Game.Shows("FreeCoinsFromTurntableUI"));
            Assert.Contains("LogItemGot TOOL_MAGNIFIER 1", string.Join("\n", TrackService.Events));
            Game.NoErrors();
        }

        [Fact]
        public void SpecialOfferPopsUpFromChapterTwoAndLeavesOnceBought()
        {
            string data = Returning(4);
            Assert.Equal("500", Game.Text("SpecialOfferUI/GoldText"));
            Assert.Equal("$1.99", Game.Text("SpecialOfferUI/PriceText"));
            Assert.Equal("20% OFF", Game.Text("SpecialOfferUI/DiscountText"));
            // Unpaid, the offer's buy tap leaves coins at 200 and the offer open.
            Driver.Tap("SpecialOfferUI/BuyBtn");
            Assert.Equal("200", Game.Text("GoleCountTxt"));
            Driver.Tap("SpecialOfferUI/CloseBtn");
            // BuyBoxBg and RecommendBtn each reopen the same offer after it was closed.
            Driver.Tap("BuyBoxBg");
            Assert.True(Game.Shows("SpecialOfferUI/BuyBtn"));
            Driver.Tap("SpecialOfferUI/CloseBtn");
            Driver.Tap("RecommendBtn");
            IAPService.PayNextPurchase();
            Driver.Tap("SpecialOfferUI/BuyBtn");
            Driver.Wait(3);
            Assert.False(Game.Shows("SpecialOfferUI/BuyBtn"));
            Assert.Equal("700", Game.Text("GoleCountTxt"));

            // The only one-time pack among items 1 to 3 is bought: no offer any more.
            Driver.Quit();
            // Rebooting from the same data after Quit keeps what this session saved, as the resume
            // check in StartTests also relies on.
            Game.Boot(data);
            Driver.Wait(1);
            Assert.False(Game.Shows("SpecialOfferUI/BuyBtn"));
            Assert.False(Game.Shows("RecommendBtn"));
            Game.NoErrors();
        }

        [Fact]
        public void NoSpecialOfferInChapterOne()
        {
            // Level 3 is still chapter one, so none of the three ways into the offer appear, while
            // Returning(4) above does show it.
            Returning(3);
            Assert.Equal("Level 3", Game.Text("StartUI/LevelText"));
            Assert.False(Game.Shows("SpecialOfferUI/BuyBtn"));
            Assert.False(Game.Shows("RecommendBtn"));
            Assert.False(Game.Shows("BuyBoxBg"));
            Game.NoErrors();
        }

        [Fact]
        public void RestoreFindsNothingAndShowsTheFailurePanel()
        {
            Game.Boot();
            Driver.Tap("SettingsBtn");
            string log = Game.Logged(() =>
            {
                Driver.Tap("RestoreBtn");
                Driver.Wait(1);
            });
            // A restore with nothing to find logs that, shows the loading panel's failure state
            // and leaves RemoveAd at 0.
            Assert.Contains("iap: restore: no data", log);
            Assert.True(Game.Shows("WaitUI/LoadingFailedObj/FailedOkBtn"));
            Assert.False(Game.Shows("SuccessOkBtn"));
            Assert.Equal(0, GameViewController.Instance.GetItemDB()[ItemIDType.RemoveAd]);
            // OK closes the failure panel and returns to settings with the restore button still
            // there.
            Driver.Tap("FailedOkBtn");
            Assert.False(Game.Shows("FailedOkBtn"));
            Assert.True(Game.Shows("SettingsUI/RestoreBtn"));
            Game.NoErrors();
        }

        [Fact]
        public void TopBarButtonsFollowTheScreenAndLeadThere()
        {
            Game.Boot();
            Assert.True(Game.Shows("StartUI/topObj/TopTipsUI(Clone)/SettingsBtn"));
            // On the start screen the top bar has settings but neither map nor home.
            Assert.False(Game.Shows("MapBtn") || Game.Shows("HomeBtn"));
            Driver.Tap("SettingsBtn");
            Assert.True(Game.Shows("SettingsUI/RestoreBtn"));
            Driver.Tap("SettingsUI/HomeBtn");

            Driver.Tap("LevelBtn");
            // Inside a level the bar offers the map; on the map it offers home, and the play
            // screen is gone.
            Assert.True(Game.Shows("TopTipsUI/MapBtn"));
            Assert.False(Game.Shows("TopTipsUI/HomeBtn"));
            Driver.Tap("MapBtn");
            Assert.True(Game.Shows("PackUI/topObj/TopTipsUI(Clone)/HomeBtn"));
            Assert.False(Game.Shows("PlayUI/ThemeLabel"));
            Driver.Tap("HomeBtn");
            // Home leads back to the start screen, which still reads Play for this new player.
            Assert.Equal("Play", Game.Text("StartUI/LevelText"));
            Game.NoErrors();
        }

        [Fact]
        public void RatePromptAfterLevelThreeOpensTheStoreAndPays()
        {
            Game.Boot();
            Driver.Tap("LevelBtn");
            Game.Answer(0, 1, 2, 3);
            // Level 2 shares its pinned T with level 1, so only two keys are left to type there.
            Game.Answer(1, 2);
            Game.Answer(0, 1, 2);
            Assert.Equal("Rate us and get 50 coins!", Game.Text("RateUI/RewardText"));
            // Rated is already 1 while the prompt is on screen, so it is saved when the prompt
            // opens, not on the tap.
            Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
            int coins = GameViewController.Instance.GetItemDB()[ItemIDType.Gold];
            // The rate tap asks the store for a rating, closes the prompt and adds 50 to whatever
            // coins the three levels left.
            Assert.Contains("rate: store rating asked", Game.Logged(() => Driver.Tap("RateUI/RateBtn")));
            Assert.False(Game.Shows("RateUI/RateBtn"));
            Assert.Equal(coins + 50, GameViewController.Instance.GetItemDB()[ItemIDType.Gold]);
            Game.NoErrors();
        }
    }
}
