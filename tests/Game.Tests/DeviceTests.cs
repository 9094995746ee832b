using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The device paths (Android / iPhone): terms and age gate, cloud saves, achievements, stars leaderboard.</summary>
    public class DeviceTests
    {
        const string Android = "Android";
        const string IPhone = "IPhonePlayer";
        const string SaveFile = "mahjongfairytiles_user_saves_228";

        static string Pref(GameRun run, string key) => run.Prefs.GetProperty("strings").GetProperty(key).GetString();

        static JsonElement Store(GameRun run, string file) => JsonDocument.Parse(File.ReadAllText(Path.Combine(run.DataFolder, file))).RootElement;

        // Levels 1..8 done with three stars (24 stars); then level 9 won with five quick matches (speed match 5).
        static string EightLevelsDone()
        {
            var saves = new StringBuilder("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userStars\":\"24\"");
            for (int level = 1; level <= 8; level++)
            {
                saves.Append(",\"Level " + level + ":completed:\":\"True\",\"Level " + level + ":stars:\":\"3\"");
            }
            return saves.Append('}').ToString();
        }

        static readonly string WinLevel9 = "wait 8; click Marker(Clone)#9; wait 3; click levelInfoPlay; wait 2; "
            + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 1; "
            + Match("x0y0z0", "x5y0z0") + "; " + Match("x1y0z0", "x4y0z0") + "; " + Match("x2y0z0", "x3y0z0") + "; wait 2";

        static JsonElement GooglePlay(GameRun run) =>
            JsonDocument.Parse(File.ReadAllText(Path.Combine(run.DataFolder, "googleplay.json"))).RootElement.GetProperty("players").GetProperty("player1");

        // The terms answer decides Play Games sign-in; a later launch gets the SDK's pending notice and restores it.
        [Theory]
        [InlineData("met", "true")]
        [InlineData("notmet", "false")]
        public void TermsAnswerIsSavedAndRestoredOnTheNextLaunch(string answer, string stored)
        {
            using var run = new GameRun();
            bool met = answer == "met";

            var first = run.Play("wait 4", "--platform", Android, "--set", "terms.result=" + answer);
            Assert.Contains("[Terms] showTermsUI", first);
            int answered = first.IndexOf("[Terms] " + (met ? "CriteriaMet" : "CriteriaNotMet") + " -> ZalrizoSDKController");
            Assert.True(answered >= 0 && first.IndexOf("[scene] loading loadSaves") > answered, first);
            Assert.Equal(stored, Pref(run, "TERMS_RESULT_KEY"));
            Assert.Equal("True", Pref(run, "termsShowed"));
            Assert.Equal(met, first.Contains("[GPG] signed in as player1"));

            var later = run.Play("wait 4", "--platform", Android);
            Assert.DoesNotContain("[Terms] showTermsUI", later);
            int pending = later.IndexOf("[Terms] PendingDialogDisplayed -> ZalrizoSDKController");
            Assert.True(pending >= 0 && later.IndexOf("[scene] loading loadSaves") > pending, later);
            Assert.Equal(met, later.Contains("[GPG] signed in as player1"));
        }

        // Android: the better of the Play Games saved game and the local saves is kept (higher level, then more
        // stars), and the next save writes the cloud copy ranked level*3600 + stars*60 + save count seconds.
        [Theory]
        [InlineData(7, 20, "1234", 7 * 3600 + 20 * 60 + 1)]
        [InlineData(3, 20, "777", 3 * 3600 + 25 * 60 + 1)]
        public void CloudAndLocalSavesMergeAndTheCloudCopyIsWritten(int cloudLevel, int cloudStars, string money, long seconds)
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"777\",\"userStars\":\"25\",\"KEY_FOR_LAST_NEW_LEVEL\":\"3\"}", 1);
            string cloud = "{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"1234\",\"userStars\":\"" + cloudStars
                + "\",\"KEY_FOR_LAST_NEW_LEVEL\":\"" + cloudLevel + "\"}";
            File.WriteAllText(Path.Combine(run.DataFolder, "googleplay.json"), "{\"players\":{\"player1\":{\"saves\":{\"" + SaveFile
                + "\":{\"data\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(cloud)) + "\"}}}}}");

            var output = run.Play("wait 6", "--platform", Android);

            Assert.Contains("saves loaded from cloud", output);
            Assert.Contains("[scene] loading MainMap", output);
            Assert.Equal(money, run.Saves.GetProperty("userMoney").GetString());
            var save = GooglePlay(run).GetProperty("saves").GetProperty(SaveFile);
            Assert.Equal(seconds * 1000, save.GetProperty("playedTimeMs").GetInt64());
            var written = JsonDocument.Parse(Convert.FromBase64String(save.GetProperty("data").GetString())).RootElement;
            Assert.Equal(money, written.GetProperty("userMoney").GetString());
        }

        // Android: a win (level 1, three stars with random.seed 1) and then a quit reach the Play Games saved game, so a
        // new device (fresh PlayerPrefs, the same googleplay.json) opens marker 2 with level 1's stars.
        [Fact]
        public void AWinAndAQuitAreInTheCloudSavesOfANewDevice()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"fuealreadyshow7\":\"true\",\"fuealreadyshow10\":\"true\","
                + "\"fuealreadyshow11\":\"true\"}", 1);
            run.Play("wait 8; click Marker(Clone)#1; wait 3; click levelInfoPlay; wait 3; " + Match("x0y0z0", "x0y1z0") + "; "
                + Match("x1y0z0", "x1y1z0") + "; wait 1; " + Match("x0y0z0", "x0y2z0") + "; " + Match("x1y2z0", "x0y3z0") + "; "
                + Match("x1y0z0", "x0y1z0") + "; " + Match("x1y1z0", "x1y3z0") + "; wait 20; click Continue; wait 5",
                "--platform", Android, "--set", "random.seed=1");
            File.Delete(Path.Combine(run.DataFolder, "playerprefs.json"));

            var output = run.Play("wait 8; screen", "--platform", Android);

            Assert.Contains("saves loaded from cloud", output);
            Assert.Matches("Number \\[text=2\\]\\n *Stars\\n *Totem", Screen(output, 0));
            Assert.Equal("3", run.Saves.GetProperty("Level 1:stars:").GetString());
        }

        // Android, fresh data folder: finishing the tutorial unlocks "compltd_tutor", reported to Play Games (whose
        // list is the game's own by default).
        [Fact]
        public void FinishingTheTutorialOnAFreshDataFolderReportsItsAchievementToPlayGames()
        {
            using var run = new GameRun();
            string Pair(string first, string second) => Match(first, second) + "; wait 1; ";

            var output = run.Play("wait 8; click ComixNextButton; wait 2; click ComixNextButton; wait 2; click ComixNextButton; wait 2; "
                + "click ComixNextButton; wait 4; " + Pair("x0y0z0", "x3y0z0") + Pair("x1y0z0", "x2y0z0") + "wait 2; click TapButton; "
                + "wait 2.5; click TapButton; wait 2; " + Pair("x0y0z0", "x5y0z0") + Pair("x1y0z0", "x4y0z0") + Pair("x2y0z0", "x3y0z0")
                + "wait 2; " + Pair("x0y0z0", "x0y0z3") + Pair("x0y0z1", "x0y0z2") + "wait 3; click BoostsShopButton; wait 3; "
                + "click BoostsShopClose; wait 2; click BoostSlot1; wait 3; click TapButton; wait 2; " + Pair("x0y0z0", "x3y0z0")
                + Pair("x1y0z0", "x2y0z0") + "wait 12", "--platform", Android);

            Assert.Contains("[GPG] ReportProgress ACHIEVEMENT_ID_THE_BEGINNING 100", output);
            Assert.Equal(100, GooglePlay(run).GetProperty("achievements").GetProperty("ACHIEVEMENT_ID_THE_BEGINNING").GetDouble());
        }

        // Achievements: the map counts the levels with three stars; the tenth unlocks "get_3_stars_for_10_levels",
        // saved, and Play Games (whose list names the game's achievements) is told of it.
        [Fact]
        public void TenLevelsWithThreeStarsUnlockTheAchievementOnPlayGames()
        {
            using var run = new GameRun();
            var saves = new StringBuilder("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"KEY_FOR_LAST_NEW_LEVEL\":\"11\"");
            for (int level = 1; level <= 10; level++)
            {
                saves.Append(",\"Level " + level + ":completed:\":\"True\",\"Level " + level + ":stars:\":\"3\"");
            }
            run.Seed(saves.Append('}').ToString(), 1);

            var output = run.Play("wait 8", "--platform", Android);

            Assert.Contains("[GPG] ReportProgress ACHIEVEMENT_ID_MAHJONG_TALENT 100", output);
            var achievements = GooglePlay(run).GetProperty("achievements");
            Assert.Equal(100, achievements.GetProperty("ACHIEVEMENT_ID_MAHJONG_TALENT").GetDouble());
            Assert.False(achievements.TryGetProperty("ACHIEVEMENT_ID_THE_BEGINNING", out _), output);
            Assert.Equal("True", run.Saves.GetProperty("get_3_stars_for_10_levelsachievcomplt543").GetString());
        }

        // A win adds the level's new stars to the total and reports it to the Play Games stars leaderboard; the
        // level's five quick matches (speed match 5) report that achievement too.
        [Fact]
        public void AWinReportsTheTotalStarsToTheLeaderboardAndTheSpeedMatchAchievement()
        {
            using var run = new GameRun();
            run.Seed(EightLevelsDone(), 1);

            var output = run.Play(WinLevel9, "--platform", Android);

            int stars = int.Parse(run.Saves.GetProperty("Level 9:stars:").GetString());
            Assert.Contains("[GPG] ReportScore YOUR_ANDROID_STARS_LEADERBOARD_ID " + (24 + stars), output);
            var player = GooglePlay(run);
            Assert.Equal(24 + stars, player.GetProperty("scores").GetProperty("YOUR_ANDROID_STARS_LEADERBOARD_ID").GetInt64());
            Assert.Equal(100, player.GetProperty("achievements").GetProperty("ACHIEVEMENT_ID_SPEEDMATCH_MASTER").GetDouble());
        }

        // Settings: the Play Games button signs out when signed in; signed out, it opens the sign-in prompt, whose
        // sign-in button signs in again; the button's label follows.
        [Fact]
        public void TheSettingsPlayGamesButtonSignsOutAndBackIn()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\"}", 1);

            var output = run.Play("wait 8; click OptionsButton; wait 1; screen; click GpButton; wait 1; screen; "
                + "click GpButton; wait 1; click GpSignInButton; wait 2; screen", "--platform", Android);

            string[] screens = output.Split("> screen");
            int signOut = output.IndexOf("[GPG] SignOut");
            // Signed in at the start, the settings open on the sign-out label.
            Assert.Matches("GpButton\\n *GpSignOut\\n", screens[1]);
            Assert.True(signOut > output.IndexOf("> click GpButton"), output);
            Assert.Matches("GpButton\\n *GpSignIn\\n", screens[2]);
            Assert.True(output.IndexOf("[GPG] signed in as player1", signOut) > output.IndexOf("> click GpSignInButton"), output);
            Assert.Matches("GpButton\\n *GpSignOut\\n", screens[3]);
        }

        // The map's achievements button (shown while signed in to Play Games) opens the service's list; a power
        // used in a level (not the tutorial) unlocks "use_power_outside_tutor", reported to Play Games.
        [Fact]
        public void TheMapsAchievementsButtonOpensPlayGamesAndAUsedPowerReportsItsAchievement()
        {
            using var run = new GameRun();
            var saves = new StringBuilder("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"freeze_boost\":\"2\"");
            for (int level = 1; level <= 10; level++)
            {
                saves.Append(",\"Level " + level + ":completed:\":\"True\",\"Level " + level + ":stars:\":\"2\"");
            }
            run.Seed(saves.Append('}').ToString(), 1);

            var output = run.Play("wait 8; click AchievementsButton; wait 1; click Marker(Clone)#11; wait 3; click levelInfoPlay; wait 2; "
                + "click BoostSlot2; wait 1", "--platform", Android);

            Assert.True(output.IndexOf("[GPG] ShowAchievementsUI") > output.IndexOf("> click AchievementsButton"), output);
            Assert.True(output.IndexOf("[GPG] ReportProgress ACHIEVEMENT_ID_UNLOCKING_THE_SECRET 100") > output.IndexOf("> click BoostSlot2"), output);
            Assert.Equal(100, GooglePlay(run).GetProperty("achievements").GetProperty("ACHIEVEMENT_ID_UNLOCKING_THE_SECRET").GetDouble());
            Assert.Equal("True", run.Saves.GetProperty("use_power_outside_tutorachievcomplt543").GetString());
        }

        // iPhone: the iCloud copy of the saves (when it shows more progress) or else the local saves start the map, and
        // saving writes the iCloud copy. The Play Games achievements button is not shown.
        [Theory]
        [InlineData(true, "1234")]
        [InlineData(false, "777")]
        public void TheIPhoneStartLoadsTheICloudSavesAndSavingWritesThem(bool inICloud, string money)
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"777\",\"KEY_FOR_LAST_NEW_LEVEL\":\"3\"}", 1);
            if (inICloud)
            {
                string cloud = "{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"1234\",\"KEY_FOR_LAST_NEW_LEVEL\":\"7\"}";
                File.WriteAllText(Path.Combine(run.DataFolder, "icloud.json"), JsonSerializer.Serialize(new { mahjongfairytiles_usersaves = cloud }));
            }

            var output = run.Play("wait 8; screen", "--platform", IPhone);

            Assert.Contains("[scene] loading MainMap", output);
            Assert.Equal(inICloud, output.Contains("saves loaded from cloud"));
            Assert.True(Has(Screen(output, 0), "Marker(Clone)") && !Has(Screen(output, 0), "AchievementsButton"), output);
            Assert.Equal(money, run.Saves.GetProperty("userMoney").GetString());
            var written = JsonDocument.Parse(Store(run, "icloud.json").GetProperty("mahjongfairytiles_usersaves").GetString()).RootElement;
            Assert.Equal(money, written.GetProperty("userMoney").GetString());
            Assert.Equal("1", written.GetProperty("Total Sessions Played").GetString());
        }

        // iPhone: a win submits the total stars to the Game Center leaderboard and completes the speed match achievement.
        [Fact]
        public void AWinOnIPhoneSubmitsTheTotalStarsToGameCenterAndCompletesTheSpeedMatchAchievement()
        {
            using var run = new GameRun();
            run.Seed(EightLevelsDone(), 1);

            var output = run.Play(WinLevel9, "--platform", IPhone);

            int stars = int.Parse(run.Saves.GetProperty("Level 9:stars:").GetString());
            Assert.Contains("[GameCenter] LeaderboardSubmission YOUR_IOS_STARS_LEADERBOARD_ID " + (24 + stars), output);
            var player = Store(run, "gamecenter.json").GetProperty("players").GetProperty("player1");
            Assert.Equal(24 + stars, player.GetProperty("scores").GetProperty("YOUR_IOS_STARS_LEADERBOARD_ID").GetInt32());
            Assert.Equal(100, player.GetProperty("achievements").GetProperty("com.example.fairytiles.reach_sm_to_5").GetDouble());
        }

        // iPhone: the settings on the map show Restore, which asks the App Store to restore the purchases while the
        // wait panel is up.
        [Fact]
        public void RestoreInTheIPhoneSettingsAsksTheAppStoreToRestorePurchases()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\"}", 1);

            var output = run.Play("wait 8; click OptionsButton; wait 1; click RestoreButton; screen; wait 1; screen", "--platform", IPhone);

            Assert.True(output.IndexOf("[IAP] RestoreTransactions") > output.IndexOf("> click RestoreButton"), output);
            Assert.True(Has(Screen(output, 0), "SettingsWaitForStorePanel"), Screen(output, 0));
            Assert.False(Has(Screen(output, 1), "SettingsWaitForStorePanel"), Screen(output, 1));
        }
    }
}
