/*
 * Drives the game with GameRun command scripts to check the daily bonus, the daily deal set by a
 * Fuse config, the reminders scheduled on pause and their reward, the settings, and pausing inside
 * a level. Every test seeds saves built by Saves. Some also write fuse.json or edit
 * playerprefs.json in the run's data folder before calling Play. The screens the script captures
 * are then read back in order through Screen and checked with Shown and Has, next to the saves and
 * prefs the run leaves behind. Several tests play the same run twice, so the second start sees
 * what the first one saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The daily bonus and deal, the reminders and their reward, and the settings, from the start on
    /// saves of a player past level 3 (777 coins, 3 lives) with dates set through the saves.
    /// </summary>
    public class DailyTests
    {
        /// <summary>
        /// The text in more is placed right after the opening brace, so it must be empty or a run
        /// of "key":"value" pairs that each end with a comma.
        /// </summary>
        static string Saves(string more = "")
        {
            // Each call stamps "date" with the current Unix time in seconds, so the saves never
            // carry a fixed moment.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // KEY_FOR_LAST_NEW_LEVEL is the last pair and closes the object. That is why a later
            // test can swap its "4"} ending for "12"} and hit no other value.
            return "{" + more + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"777\",\"lives\":\"3\"," +
                "\"second\":\"True\",\"needTimer\":\"True\",\"isonline\":\"True\",\"livesforrecreate\":\"2\",\"timer\":\"600\",\"date\":\"" + now + "\"," +
                "\"Level 1:completed:\":\"True\",\"Level 2:completed:\":\"True\",\"Level 3:completed:\":\"True\",\"KEY_FOR_LAST_NEW_LEVEL\":\"4\"}";
        }

        // A date as the daily deal saves it.
        static string Day(int daysAgo, CultureInfo culture = null) => DateTime.UtcNow.AddDays(-daysAgo).ToString("MM.dd.yyyy", culture);

        // Sets PlayerPrefs keys in the data folder (an int or a string), as the game left them.
        static void SetPrefs(GameRun run, string kind, string key, JsonNode value)
        {
            // The file must already exist in the data folder, and the kind section (such as
            // "strings") must already be in it. Otherwise the indexer below has nothing to write
            // into.
            string path = Path.Combine(run.DataFolder, "playerprefs.json");
            // The whole file is parsed, one key is set, and the file is written back, so every
            // other pref stays as the game left it.
            JsonNode prefs = JsonNode.Parse(File.ReadAllText(path));
            prefs[kind][key] = value;
            File.WriteAllText(path, prefs.ToJsonString());
        }

        [Fact]
        public void TheSeventhDayOfTheStreakGivesItsCoinsAndALifeOnceADay()
        {
            using var run = new GameRun();
            // Yesterday was the sixth day of the streak (on January 1 the streak restarts instead).
            int today = DateTime.Now.DayOfYear;
            // DayOfYear makes dbday yesterday and firstday a week back, which puts today's start
            // on the seventh streak day.
            run.Seed(Saves("\"dbday\":\"" + (today - 1) + "\",\"firstday\":\"" + (today - 7) + "\","), 1);
            var output = run.Play("wait 8; screen; click DailyBonusCloseButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string bonus = Screen(output, 0);
            Assert.Equal("300", Shown(bonus, "DailyDay7Coins"));
            Assert.Equal("Day 7", Shown(bonus, "DailyDay7Tag"));
            Assert.True(Has(bonus, "DailyDay7Shine") && !Has(bonus, "DailyDay7Icon") && Has(bonus, "DailyDay6Icon"), bonus);
            // The 300 coins of day 7 are added to the seeded 777, giving 1077. The life takes the
            // seeded 3 lives to 4.
            Assert.Equal("1077", Shown(bonus, "CoinsCounter"));
            Assert.Equal("4", Shown(bonus, "LivesCounter"));
            Assert.False(Has(Screen(output, 1), "DailyBonusWindow"));
            Assert.Equal("1077", run.Saves.GetProperty("userMoney").GetString());
            Assert.Equal("4", run.Saves.GetProperty("lives").GetString());
            Assert.Equal(today.ToString(), run.Saves.GetProperty("dbday").GetString());

            // This second start on the same run reads the saved dbday of today, so no bonus window
            // opens and the coins stay at 1077.
            output = run.Play("wait 8; screen");
            Assert.False(Has(Screen(output, 0), "DailyBonusWindow"));
            Assert.Equal("1077", Shown(Screen(output, 0), "CoinsCounter"));
        }

        [Fact]
        public void ASpenderIsOfferedTheSpenderDealWhichCoinsBuyUntilTheyRunShort()
        {
            using var run = new GameRun();
            // Bought with money two days ago, played the next day: the spender's deal (two lives) wins over the base one.
            run.Seed(Saves("\"SAVEKEYFIRSTSTARTDATE\":\"" + Day(10) + "\",\"SAVEKEYLASTPLAYDATE\":\"" + Day(1) + "\"," +
                "\"SAVEKEYBESTCADENCYBETWEENSESSIONS\":\"1000\",\"SAVE_KEY_FIRST_IAP\":\"" + Day(5) + "\",\"SAVEKEYLASTPLAYAFTERPURCHAISE\":\"" + Day(2) + "\"," +
                "\"SAVEKEYDAYSAFTERLASTIAPPLAY\":\"1\",")
                .Replace("\"777\"", "\"250\""), 1);
            // Each config value is a JSON document stored as a string, not a nested object. The
            // spender deal has sale 0, and its boostUid 50 is shown as a heart and adds lives.
            var config = new JsonObject
            {
                ["base_daily_deal_data"] = "{\"level\":2,\"expiryDate\":\"2099-12-31\",\"name\":{\"EN\":\"Hints\"},\"description\":{\"EN\":\"Two hints\"},\"sale\":25,\"powers\":[{\"boostUid\":1,\"count\":2}]}",
                ["spender_daily_deal_data"] = "{\"level\":2,\"expiryDate\":\"2099-12-31\",\"name\":{\"EN\":\"Lives\"},\"description\":{\"EN\":\"Two lives\"},\"sale\":0," +
                    "\"maxDaysAfterPurchase\":7,\"maxCadenceDaysBetweenSessions\":3,\"lastFewDays\":1,\"powers\":[{\"boostUid\":50,\"count\":2}]}",
            };
            // fuse.json must be in the data folder before Play, with the deals wrapped under
            // "config".
            File.WriteAllText(Path.Combine(run.DataFolder, "fuse.json"), new JsonObject { ["config"] = config }.ToJsonString());

            // The deal is bought once. DealNewsButton then reopens it and it is bought again, now
            // with too few coins.
            var output = run.Play("wait 8; screen; click DealBuyButton; wait 1; screen; click DealNewsButton; wait 1; click DealBuyButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string deal = Screen(output, 0);
            Assert.Equal("Lives", Shown(deal, "DealName"));
            Assert.Equal("Heart", Shown(deal, "Icon", "spriteName"));
            // The price 200 is checked against the seeded 250 coins: the first buy leaves 50, and
            // the second buy needs 200 again, so it opens NotMoneyWindow.
            Assert.Equal("200", Shown(deal, "DealPrice"));
            string bought = Screen(output, 1);
            Assert.False(Has(bought, "DealWindow"));
            Assert.Equal("50", Shown(bought, "CoinsCounter"));
            // The two lives of the deal take the seeded 3 lives to 5.
            Assert.Equal("5", Shown(bought, "LivesCounter"));
            Assert.True(Has(Screen(output, 2), "NotMoneyWindow(Clone)"));
            Assert.Equal("50", Shown(Screen(output, 2), "CoinsCounter"));
            Assert.Equal("50", run.Saves.GetProperty("userMoney").GetString());
            Assert.Equal("5", run.Saves.GetProperty("lives").GetString());
            // The seeded best cadence of 1000 is replaced by 1, the one-day gap between
            // yesterday's play and today.
            Assert.Equal("1", run.Saves.GetProperty("SAVEKEYBESTCADENCYBETWEENSESSIONS").GetString());
        }

        [Fact]
        public void UnderADayFirstCultureTheDealReadsItsSavedDatesAndOffersTheSpenderDeal()
        {
            // The game runs under a German locale, where dates are normally read day first.
            using var run = new GameRun { Culture = "de_DE.UTF-8" };
            // The format string is fixed month first, with literal dots, so formatting with de-DE
            // writes the same month-first text. Whatever day it is, one of the two dates has a day
            // of month over 12, which a day-first reading would not take as valid.
            var de = new CultureInfo("de-DE");
            // Started two weeks ago, played yesterday: on any day one of the two is past the 12th of its month.
            run.Seed(Saves("\"SAVEKEYFIRSTSTARTDATE\":\"" + Day(14, de) + "\",\"SAVEKEYLASTPLAYDATE\":\"" + Day(1, de) + "\"," +
                "\"SAVEKEYBESTCADENCYBETWEENSESSIONS\":\"1000\",\"SAVE_KEY_FIRST_IAP\":\"" + Day(5, de) + "\",\"SAVEKEYLASTPLAYAFTERPURCHAISE\":\"" + Day(2, de) + "\"," +
                "\"SAVEKEYDAYSAFTERLASTIAPPLAY\":\"1\","), 1);
            var config = new JsonObject
            {
                ["spender_daily_deal_data"] = "{\"level\":2,\"expiryDate\":\"2099-12-31\",\"name\":{\"EN\":\"Lives\"},\"description\":{\"EN\":\"Two lives\"},\"sale\":0," +
                    "\"maxDaysAfterPurchase\":7,\"maxCadenceDaysBetweenSessions\":3,\"lastFewDays\":1,\"powers\":[{\"boostUid\":50,\"count\":2}]}",
            };
            File.WriteAllText(Path.Combine(run.DataFolder, "fuse.json"), new JsonObject { ["config"] = config }.ToJsonString());

            var output = run.Play("wait 8; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("Lives", Shown(Screen(output, 0), "DealName"));
            // The cadence is updated from 1000 to 1 only if the saved dates were read correctly.
            Assert.Equal("1", run.Saves.GetProperty("SAVEKEYBESTCADENCYBETWEENSESSIONS").GetString());
        }

        [Fact]
        public void PausingSchedulesTheRemindersAndAStartAWeekLaterGivesALife()
        {
            using var run = new GameRun();
            run.Seed(Saves(), 1);
            var output = run.Play("wait 8; pause; pause off");

            // Only log lines after the first "> pause" are searched, so nothing logged at start
            // can satisfy the checks. If that command is missing, IndexOf returns -1 and Substring
            // throws.
            string paused = output.Substring(output.IndexOf("> pause"));
            Assert.Contains("[Notifications] schedule 1 in 3.00:00:00: Your tiles miss you! Come back and play.", paused);
            Assert.Contains("[Notifications] schedule 2 in 7.00:00:00: New levels are waiting for you!", paused);
            Assert.Contains("[Notifications] schedule 3 in 14.00:00:00: Come back for a free gift!", paused);
            var scheduled = JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataFolder, "notifications.json")))["scheduled"].AsArray();
            // The stored delays are 259200, 604800 and 1209600 seconds, the same 3, 7 and 14 days
            // the log lines show.
            Assert.Equal(new long[] { 3 * 86400, 7 * 86400, 14 * 86400 }, scheduled.Select(n => (long)n["delaySeconds"]));
            // Pausing stores the date the reminders were created. The next start moves this date
            // back to trigger the reward.
            Assert.True(run.Prefs.GetProperty("strings").TryGetProperty("CREATE_NOTIFICATIONS_DATE_KEY228", out _));

            // The reminders were set eight days ago: this start is the day-7 one.
            SetPrefs(run, "strings", "CREATE_NOTIFICATIONS_DATE_KEY228", DateTime.UtcNow.AddDays(-8).ToString(CultureInfo.InvariantCulture));
            // The same run starts again with the edited prefs. The free life takes the 3 lives to
            // 4.
            output = run.Play("wait 8; screen; click OkButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string reward = Screen(output, 0);
            Assert.Equal("You got a free life!", Shown(reward, "Description"));
            Assert.Equal("notification_bonus_life", Shown(reward, "Icon", "mainTexture"));
            Assert.Equal("4", Shown(reward, "LivesCounter"));
            Assert.False(Has(Screen(output, 1), "NotificationBonusWindow(Clone)"));
            Assert.Equal("4", run.Saves.GetProperty("lives").GetString());
        }

        [Fact]
        public void SettingsTurnSoundAndMusicOffForGoodShowHelpAndAboutAndTheAppQuits()
        {
            using var run = new GameRun();
            run.Seed(Saves(), 1);
            // Sound and music are switched off together. Help is turned to its second page and
            // closed, then About opens the EULA link, before the settings are closed.
            var output = run.Play("wait 8; click OptionsButton; wait 1; screen; click SoundButton; click MusicButton; " +
                "click HelpButton; wait 1; click HelpNextButton; wait 1; screen; click HelpCloseButton; wait 1; " +
                "click AboutButton; wait 1; click EulaButton; click AboutCloseButton; wait 1; screen; click CloseSettingsButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string settings = Screen(output, 0);
            Assert.Equal("checkbox_on", Shown(settings, "SoundCheckBox", "spriteName"));
            Assert.Equal("music_on", Shown(settings, "MusicIcon", "spriteName"));
            Assert.False(Has(settings, "SettingsQuitButton"));
            string help = Screen(output, 1);
            Assert.True(Has(help, "HelpPage2") && !Has(help, "HelpPage1") && !Has(help, "SettingMenu"), help);
            Assert.Equal("Next", Shown(help, "HelpNextLabel"));
            Assert.Contains("[OpenURL] https://terms.example/eula", output);
            string back = Screen(output, 2);
            Assert.Equal("checkbox_off", Shown(back, "SoundCheckBox", "spriteName"));
            Assert.Equal("music_off", Shown(back, "MusicIcon", "spriteName"));
            Assert.False(Has(Screen(output, 3), "SettingMenu"));
            // Sound is kept as a string pref, "False", which is why the second start below shows
            // both switches still off.
            Assert.Equal("False", run.Prefs.GetProperty("strings").GetProperty("SoundEnabledUserSet228").GetString());

            // On the map, the Escape key followed by YesButton quits the app.
            output = run.Play("wait 8; click OptionsButton; wait 1; screen; click CloseSettingsButton; wait 1; key Escape; wait 1; click YesButton; wait 1");

            Assert.Equal("checkbox_off", Shown(Screen(output, 0), "SoundCheckBox", "spriteName"));
            Assert.Equal("music_off", Shown(Screen(output, 0), "MusicIcon", "spriteName"));
            // The search starts at the YesButton click, so only a quit logged after it counts.
            Assert.Contains("[Application] Quit", output.Substring(output.IndexOf("> click YesButton")));
        }

        [Fact]
        public void PauseStopsTheTimerAndTheGridRestartAsksThenReloadsAndQuitGoesToTheMap()
        {
            using var run = new GameRun();
            string levels = "";
            // Levels 4 to 11 are added to the 1 to 3 that Saves already marks as done.
            for (int i = 4; i <= 11; i++) levels += "\"Level " + i + ":completed:\":\"True\",";
            // The seeded lives go from 3 to 5, and KEY_FOR_LAST_NEW_LEVEL goes from 4 to 12, which
            // opens marker 12.
            run.Seed(Saves(levels + "\"KEY_FOR_SAVE_LAST_LEVEL_BEFORE_RATE\":\"11\",").Replace("\"lives\":\"3\"", "\"lives\":\"5\"").Replace("\"4\"}", "\"12\"}"), 1);
            // Level 12 has 40 seconds.
            var output = run.Play("wait 8; click Marker(Clone)#12; wait 3; click levelInfoPlay; wait 2; screen; " +
                "click Pause; wait 3; click x0y0z0; wait 1; screen; click PauseContinue; wait 2; screen; click x0y0z0; " +
                "key Escape; wait 1; click x3y0z0; wait 1; screen; key Escape; wait 1; screen; " +
                "click Pause; click PauseReplay; wait 1; screen; click LevelRetryPopUpNo; wait 1; screen; click PauseReplay; click LevelRetryPopUpYes; wait 4; screen; " +
                "click levelInfoPlay; wait 2; click Pause; click PauseToMap; wait 1; screen; click LevelQuitPopUpYes; wait 4; screen");

            Assert.DoesNotContain("[exception]", output);
            // Two seconds after play starts, the 40-second timer shows 38 seconds.
            Assert.Equal("00:38", Shown(Screen(output, 0), "Timer"));
            string paused = Screen(output, 1);
            Assert.True(Has(paused, "PausePanel") && !Has(paused, "GamePanel") && !Has(paused, "Selected(Clone)"), paused);
            string resumed = Screen(output, 2);
            // Only the two seconds after PauseContinue are counted, not the three spent paused, so
            // 38 becomes 36. The click made while paused selected nothing.
            Assert.Equal("00:36", Shown(resumed, "Timer"));
            Assert.False(Has(resumed, "PausePanel"));
            // The back key pauses too (x3 would match the selected x0), the timer held (a second pause), and resumes.
            string backKey = Screen(output, 3);
            Assert.True(Has(backKey, "PausePanel") && Has(backKey, "Selected(Clone)") && Has(backKey, "x3y0z0"), backKey);
            // While the back key's pause lasts, nothing is counted. Only the one second after the
            // second Escape counts, so 36 becomes 35.
            Assert.Equal("00:35", Shown(Screen(output, 4), "Timer"));
            Assert.False(Has(Screen(output, 4), "PausePanel"));

            string asked = Screen(output, 5);
            Assert.Equal("Restart the level? You will lose a life.", Shown(asked, "LevelRetryPopUpText"));
            Assert.True(Has(Screen(output, 6), "PausePanel") && !Has(Screen(output, 6), "LevelRetryPopUp(Clone)"));
            // Accepting the retry reloads the level's scene, loc1, and the level info window comes
            // up again.
            string restarted = output.Substring(output.IndexOf("> click LevelRetryPopUpYes"));
            Assert.Contains("[scene] loading loc1", restarted);
            Assert.True(Has(Screen(output, 7), "levelInfoWin(Clone)"));

            Assert.True(Has(Screen(output, 8), "LevelQuitPopUp(Clone)"));
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click LevelQuitPopUpYes")));
            // From the 5 seeded lives, the restart and the quit together leave 3.
            Assert.Equal("3", Shown(Screen(output, 9), "LivesCounter"));
            Assert.Equal("3", run.Saves.GetProperty("lives").GetString());
        }
    }
}
