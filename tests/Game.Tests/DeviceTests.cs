using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
    /// <summary>The device paths (Android / iPhone): terms and age gate, cloud saves, achievements, stars leaderboard.</summary>
    public class DeviceTests
    {
        const string Android = "Android";
        const string SaveFile = "mahjongfairytiles_user_saves_228";

        static string Pref(GameRun run, string key) => run.Prefs.GetProperty("strings").GetProperty(key).GetString();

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

        // Achievements: the map counts the levels with three stars; the tenth unlocks "get_3_stars_for_10_levels",
        // saved, and Play Games (whose list names the game's achievements) is told of it.
        [Fact]
        public void TenLevelsWithThreeStarsUnlockTheAchievementOnPlayGames()
        {
            using var run = new GameRun();
            var saves = new StringBuilder("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"KEY_FOR_LAST_NEW_LEVEL\":\"11\"");
            for (int level = 1; level <= 10; level++)
            {
                saves.Append(",\"level" + level + ":completed:\":\"True\",\"level" + level + ":stars:\":\"3\"");
            }
            run.Seed(saves.Append('}').ToString(), 1);
            File.WriteAllText(Path.Combine(run.DataFolder, "googleplay.json"),
                "{\"achievements\":[\"ACHIEVEMENT_ID_THE_BEGINNING\",\"ACHIEVEMENT_ID_MAHJONG_TALENT\"]}");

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
            var saves = new StringBuilder("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userStars\":\"24\"");
            for (int level = 1; level <= 8; level++)
            {
                saves.Append(",\"level" + level + ":completed:\":\"True\",\"level" + level + ":stars:\":\"3\"");
            }
            run.Seed(saves.Append('}').ToString(), 1);
            File.WriteAllText(Path.Combine(run.DataFolder, "googleplay.json"), "{\"achievements\":[\"ACHIEVEMENT_ID_SPEEDMATCH_MASTER\"]}");

            var output = run.Play("wait 8; click Marker(Clone)#9; wait 3; click levelInfoPlay; wait 2; "
                + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 1; "
                + Match("x0y0z0", "x5y0z0") + "; " + Match("x1y0z0", "x4y0z0") + "; " + Match("x2y0z0", "x3y0z0") + "; wait 2",
                "--platform", Android);

            int stars = int.Parse(run.Saves.GetProperty("level9:stars:").GetString());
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

            var output = run.Play("wait 8; click OptionsButton; wait 1; click GpButton; wait 1; screen; "
                + "click GpButton; wait 1; click GpSignInButton; wait 2; screen", "--platform", Android);

            string[] screens = output.Split("> screen");
            int signOut = output.IndexOf("[GPG] SignOut");
            Assert.True(signOut > output.IndexOf("> click GpButton"), output);
            Assert.Matches("GpButton\\n *GpSignIn\\n", screens[1]);
            Assert.True(output.IndexOf("[GPG] signed in as player1", signOut) > output.IndexOf("> click GpSignInButton"), output);
            Assert.Matches("GpButton\\n *GpSignOut\\n", screens[2]);
        }

        static string Match(string first, string second) => "click " + first + "; wait 0.1; click " + second + "; wait 0.5";
    }
}
