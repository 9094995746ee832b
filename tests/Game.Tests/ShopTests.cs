/*
 * Covers the coin shop, in-app purchases, the ads choice and remove-ads, the pause menu's
 * cross-promotion panel and the rate prompt. Each test builds saves with Progress, adding extra
 * keys through its more argument, runs a command script and checks the logged calls, the screen
 * dumps and the saves. Most tests play through GameRun.Play, where purchases are declined as
 * unpaid. The approved-purchase test instead runs the host in the test's own process through
 * PlayInProcess, so the approvals the test registers beforehand reach the purchase code.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The coin shop and in-app purchases (unpaid through the IAP stand-in, paid only by the test's own
    /// approval), ads and remove-ads, the cross-promotion panel and the rate prompt.
    /// </summary>
    public class ShopTests
    {
        // Saves past the tutorial with levels 1..completed done (3 stars each) and the coins.
        static string Progress(int completed, int coins, string more = "")
        {
            // Every level entry ends with a comma, so the fixed keys that follow close the object.
            // Progress(2, 0) gives the Level 1 and Level 2 keys, then more, then userMoney "0".
            string levels = string.Concat(Enumerable.Range(1, completed).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            return "{" + levels + more + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"" + coins + "\"}";
        }

        // The host run in this process (once per test run: the engine is static), so that the test's own
        // UnityPurchasing.TestApprovePurchase reaches the IAP stand-in the game buys through.
        static string PlayInProcess(GameRun run, string commands)
        {
            // Engine.Log is swapped for a StringWriter so that everything the game logs during
            // Main is captured and returned.
            var log = new StringWriter();
            TextWriter before = Engine.Log;
            Engine.Log = log;
            // Commands are split only on "; " (semicolon and space): "wait 8; screen" becomes
            // "wait 8\nscreen\nquit\n", and the appended quit ends the host's input.
            Console.SetIn(new StringReader(commands.Replace("; ", "\n") + "\nquit\n"));
            try
            {
                // --data points the host at the run's folder, so run.Saves afterwards reads what
                // this run wrote.
                Host.Program.Main(new[] { "--data", run.DataFolder });
            }
            finally
            {
                // This is restored in finally so that a throwing Main does not leave later code
                // logging into this test's writer.
                Engine.Log = before;
            }
            return log.ToString();
        }

        [Fact]
        public void TheShopOpensFromTheMapAndTheNoMoneyWindowWithAPricedRowPerProductAndAnUnpaidBuyAddsNoCoins()
        {
            using var run = new GameRun();
            // Zero lives make marker 4 open the lives window. With zero coins its Buy leads to the
            // no-money window, whose ToShopButton opens the shop.
            run.Seed(Progress(3, 0, "\"second\":\"True\",\"lives\":\"0\","), 1);
            var output = run.Play("wait 8; click OpenShopButton; wait 1; screen; click coins_500; wait 1; screen; click CloseShopButton; wait 1; "
                + "click Marker(Clone)#4; wait 2; click BuyButton; wait 1; click ToShopButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string shop = Screen(output, 0);
            // One row per product in this order: three coin packs and then remove-ads.
            Assert.Equal(new[] { "0.99 USD", "1.99 USD", "2.99 USD", "4.99 USD" }, Regex.Matches(shop, @"Price \[text=([^\]]*)\]").Select(m => m.Groups[1].Value));
            Assert.Equal(new[] { "500  coins", "1200  coins", "3000  coins", "Remove Ads" }, Regex.Matches(shop, @"ItemName \[text=([^\]]*)\]").Select(m => m.Groups[1].Value));
            Assert.Equal("0", Shown(shop, "UserCoins"));
            // The unpaid purchase is declined, so the coins stay at 0 and the store-waiting panel
            // is gone.
            Assert.Contains("[IAP] InitiatePurchase productkey.coins_500: declined (unpaid)", output);
            Assert.Equal("0", Shown(Screen(output, 1), "UserCoins"));
            Assert.Equal("0", Shown(Screen(output, 1), "CoinsCounter"));
            Assert.False(Has(Screen(output, 1), "WaitForStorePanel"));
            // No coins for the lives: the no-money window's Buy opens the shop again.
            Assert.True(Has(Screen(output, 2), "ShopWindow(Clone)"), Screen(output, 2));
            Assert.False(Has(Screen(output, 2), "NotMoneyWindow(Clone)"));
            Assert.Equal("0", run.Saves.GetProperty("userMoney").GetString());
        }

        [Fact]
        public void WithoutAConnectionTheShopGivesWayToTheNoConnectionWindowWhichItsButtonCloses()
        {
            using var run = new GameRun();
            run.Seed(Progress(3, 0), 1);
            // The session setting set to error makes the shop give way to the no-connection
            // window.
            var output = run.Play("wait 8; click OpenShopButton; wait 1; screen; click ConnectionCloseButton; wait 1; click Marker(Clone)#4; wait 2; screen",
                "--set", "fuse.session=error");

            Assert.DoesNotContain("[exception]", output);
            string window = Screen(output, 0);
            Assert.Equal("No internet connection", Shown(window, "ConnectionText"));
            Assert.False(Has(window, "ShopWindow(Clone)"), window);
            Assert.False(Has(Screen(output, 1), "WindowInternetConnection(Clone)"));
            // After the window is closed, the map still responds and the level info window opens.
            Assert.True(Has(Screen(output, 1), "levelInfoWin(Clone)"), Screen(output, 1));
        }

        [Fact]
        public void APurchaseTheTestApprovesAddsTheCoinsOrRemovesAdsAndIsRecordedForTheDailyDeal()
        {
            using var run = new GameRun();
            run.Seed(Progress(3, 777), 1);
            // Both approvals are registered before the run starts, so they are already in place
            // when the game asks for them.
            UnityPurchasing.TestApprovePurchase("productkey.coins_1200");
            UnityPurchasing.TestApprovePurchase("productkey.remove_ads");

            var output = PlayInProcess(run, "wait 8; click OpenShopButton; wait 1; click coins_1200; wait 1; click remove_ads; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("[IAP] InitiatePurchase productkey.coins_1200: approved by the test", output);
            Assert.Contains("[HasOffers] purchase productkey.coins_1200 1 USD", output);
            string shop = Screen(output, 0);
            // 777 seeded coins plus the 1200 pack make 1977.
            Assert.Equal("1977", Shown(shop, "UserCoins"));
            Assert.Equal("1977", Shown(shop, "CoinsCounter"));
            // The bought remove-ads row is hidden, while the coin rows stay.
            Assert.True(Has(shop, "coins_1200") && !Has(shop, "remove_ads"), shop);
            var saves = run.Saves;
            Assert.Equal("1977", saves.GetProperty("userMoney").GetString());
            Assert.Equal("1", saves.GetProperty("AdsBlockerbuyingKey").GetString());
            // The first purchase is recorded as today's UTC date in MM.dd.yyyy form.
            Assert.Equal(DateTime.UtcNow.ToString("MM.dd.yyyy"), saves.GetProperty("SAVE_KEY_FIRST_IAP").GetString());
            // Both approved purchases are counted.
            Assert.Equal("2", saves.GetProperty("Total Number of IAPs").GetString());
        }

        [Fact]
        public void AtStartTheRemoveAdsWindowsBuyIsUnpaidAndItsRewardedVideoGivesAnAdFreeMinute()
        {
            using var run = new GameRun();
            // A last completed level of 3 matches the default first-ad level, so the ads window
            // opens at the start.
            run.Seed(Progress(3, 777, "\"lastCompletedLevelNumberKey44\":\"3\","), 1);
            var output = run.Play("wait 8; screen; click BuyAdsBlockButton; wait 1; screen; click RewardedButton; wait 3; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            string window = Screen(output, 0);
            Assert.True(Has(window, "AdsSelectedWindowPrefab(Clone)"), window);
            Assert.Equal("Remove ads for 4.99 USD", Shown(window, "BuyAdsBlockLabel"));
            Assert.Equal("Watch a video: no ads for 1 min", Shown(window, "RewardedLabel"));
            Assert.Contains("[IAP] InitiatePurchase productkey.remove_ads: declined (unpaid)", output);
            Assert.True(Has(Screen(output, 1), "AdsSelectedWindowPrefab(Clone)"));
            Assert.Contains("[Fuse] ShowAdForZoneID YOUR_ZONE_ID_REWARD_REMOVE_ADS_ANDROID", output);
            Assert.False(Has(Screen(output, 2), "AdsSelectedWindowPrefab(Clone)"));
            // The declined buy leaves no remove-ads key in the saves.
            Assert.False(run.Saves.TryGetProperty("AdsBlockerbuyingKey", out _));
            // The minute runs from the video's end (3 s before the quit, which saves the timer).
            Assert.Equal("True", run.Prefs.GetProperty("strings").GetProperty("needRewardedTimerKeyForSave12314").GetString());
            // A one-minute timer less the roughly 3 s waited after the video leaves about 57 s
            // when the quit saves it.
            Assert.InRange(run.Prefs.GetProperty("floats").GetProperty("rewardedTimerKeyForSave").GetDouble(), 55, 59);
        }

        [Fact]
        public void TheConfigsFirstAdLevelHoldsTheRemoveAdsWindowBackUntilThatLevel()
        {
            // The config puts the first ad at level 10 (the code's default is 3).
            const string config = "{\"config\":{\"interstitial_firstad_levels\":\"10\"}}";
            using var run = new GameRun();
            // The config is read from fuse.json in the run's data folder.
            File.WriteAllText(Path.Combine(run.DataFolder, "fuse.json"), config);
            run.Seed(Progress(3, 777, "\"lastCompletedLevelNumberKey44\":\"3\","), 1);
            var output = run.Play("wait 8; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            Assert.False(Has(Screen(output, 0), "AdsSelectedWindowPrefab(Clone)"), Screen(output, 0));

            using var later = new GameRun();
            File.WriteAllText(Path.Combine(later.DataFolder, "fuse.json"), config);
            // A last completed level of 10 reaches the configured first-ad level, so this time the
            // window shows.
            later.Seed(Progress(3, 777, "\"lastCompletedLevelNumberKey44\":\"10\","), 1);
            output = later.Play("wait 8; screen", "--platform", "Android");
            Assert.True(Has(Screen(output, 0), "AdsSelectedWindowPrefab(Clone)"), Screen(output, 0));
        }

        [Fact]
        public void AfterChoosingAdsAnInterstitialShowsOnTheNextMapStartOnceItsTimerIsUpAndAfterRemoveAdsNone()
        {
            // Opening level 4's info and going back reloads the map, which is where an
            // interstitial can show.
            const string back = "click Marker(Clone)#4; wait 3; click levelInfoBack; wait 3";
            using var run = new GameRun();
            run.Seed(Progress(3, 777, "\"lastCompletedLevelNumberKey44\":\"3\","), 1);
            // The first return comes about 11 s after the choice and shows no ad. The second comes
            // after a further 26 s wait and shows one.
            var output = run.Play("wait 8; click DefaultAdsButton; wait 5; " + back + "; wait 26; " + back, "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            // Splits the output at the second marker click, so the ad checks fall before and after
            // it.
            int second = output.LastIndexOf("> click Marker");
            Assert.DoesNotContain("[Fuse] ShowAdForZoneID", output.Substring(0, second));
            Assert.Contains("[Fuse] ShowAdForZoneID YOUR_ZONE_ID_STATIC_ANDROID", output.Substring(second));
            Assert.Contains("[Fuse] ad closed YOUR_ZONE_ID_STATIC_ANDROID", output.Substring(second));

            using var removed = new GameRun();
            removed.Seed(Progress(3, 777, "\"lastCompletedLevelNumberKey44\":\"3\",\"AdsBlockerbuyingKey\":\"1\","), 1);
            // With the remove-ads key saved, neither a 31 s wait nor a map reload preloads or
            // shows any ad.
            output = removed.Play("wait 8; screen; wait 31; " + back + "; click OpenShopButton; wait 1; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click levelInfoBack")));
            Assert.DoesNotContain("[Fuse] PreloadAdForZoneID", output);
            Assert.DoesNotContain("[Fuse] ShowAdForZoneID", output);
            Assert.False(Has(Screen(output, 0), "AdsSelectedWindowPrefab(Clone)"));
            // The shop hides the bought remove-ads row.
            Assert.True(Has(Screen(output, 1), "coins_500") && !Has(Screen(output, 1), "remove_ads"), Screen(output, 1));
        }

        [Fact]
        public void ThePauseMenuShowsTheCrossPromotionPanelFromTheSecondSessionPastLevel22()
        {
            // Marker 26 is the open level after 25 completed ones, and pausing inside it is where
            // the panel can appear.
            const string pause = "wait 8; click Marker(Clone)#26; wait 3; click levelInfoPlay; wait 2; click Pause; wait 1";
            string saves = Progress(25, 300, "\"lastCompletedLevelNumberKey44\":\"25\",");
            using var first = new GameRun();
            first.Seed(saves, 1);
            var output = first.Play(pause, "--platform", "Android");

            Assert.Contains("[scene] loading loc1", output);
            Assert.DoesNotContain("[Offers] activateOffersUI", output);

            using var later = new GameRun();
            // Substring(1) drops the opening brace, so the session counter is added in front of
            // the same saves.
            later.Seed("{\"gameSessionCounter44\":\"1\"," + saves.Substring(1), 1);
            output = later.Play(pause, "--platform", "Android");

            string paused = output.Substring(output.IndexOf("> click Pause"));
            Assert.Contains("[Offers] initialiseOffersSession", paused);
            Assert.Contains("[Offers] activateOffersUI BottomRight", paused);
            // The level where the offers panel showed is saved.
            Assert.Equal("26", later.Saves.GetProperty("KEY_FOR_SAVE_LAST_LEVEL_WITH_OFFERS_ADS").GetString());
        }

        [Fact]
        public void ANewLevelOpensTheRatePromptOnTheSavedCountsAndRateOpensTheStoreUrl()
        {
            using var run = new GameRun();
            run.Seed(Progress(5, 777), 1);
            // The boost that unlocks at level 5 shows its window first.
            var output = run.Play("wait 8; click OkButton; wait 1; screen; click RateButton; wait 1; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            Assert.True(Has(Screen(output, 0), "RateAppWindow(Clone)"), Screen(output, 0));
            Assert.Equal("Enjoying the game? Please rate it!", Shown(Screen(output, 0), "Description"));
            Assert.Equal("Rate", Shown(Screen(output, 0), "LabelButtonRate"));
            Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.tiles", output.Substring(output.IndexOf("> click RateButton")));
            Assert.False(Has(Screen(output, 1), "RateAppWindow(Clone)"));
            var saves = run.Saves;
            Assert.Equal("1", saves.GetProperty("ATTEMS_FOR_RATE_APP_COUNTER_KEY").GetString());
            // The level at which the prompt was shown is saved, and later prompts are counted from
            // it.
            Assert.Equal("5", saves.GetProperty("KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE").GetString());

            // Four more levels are fewer than the five between prompts: no prompt.
            string more = string.Concat(Enumerable.Range(6, 4).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            // The first run's saves plus levels 6 to 9 are seeded again, so the new level is 9,
            // four past the saved 5.
            run.Seed("{" + more + saves.GetRawText().Substring(1), 1);
            output = run.Play("wait 8; screen");

            Assert.Contains("[scene] loading MainMap", output);
            Assert.DoesNotContain("RateAppWindow(Clone)", output);
            // The prompt counter stays at 1 because no prompt was shown.
            Assert.Equal("1", run.Saves.GetProperty("ATTEMS_FOR_RATE_APP_COUNTER_KEY").GetString());
        }
    }
}
