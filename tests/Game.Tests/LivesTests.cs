using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// Lives: the refill timer while the game runs and across a restart, and the lives window a marker or
    /// Retry opens with no lives (buy for coins, a rewarded video, ask friends). The lost life itself is in
    /// LevelTests, the no-money window in ShopTests, the logged-in ask in SocialTests.
    /// </summary>
    public class LivesTests
    {
        // Saves past the tutorial with levels 1..completed done and 300 coins; lives: the lives saves.
        static string Progress(int completed, string lives)
        {
            string levels = string.Concat(Enumerable.Range(1, completed).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            return "{" + levels + lives + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"300\"}";
        }

        // Lives saves with a running timer: lives, lives still to refill, seconds to the next, saved secondsAgo.
        static string Timer(int lives, int pending, int timer, long secondsAgo)
        {
            long date = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo;
            return "\"second\":\"True\",\"isonline\":\"True\",\"needTimer\":\"True\",\"lives\":\"" + lives + "\",\"livesforrecreate\":\"" + pending
                + "\",\"timer\":\"" + timer + "\",\"date\":\"" + date + "\",";
        }

        static string Screen(string output, int n) => output.Split("> screen")[n + 1].Split("\n> ")[0];

        static string Saved(GameRun run, string key) => run.Saves.GetProperty(key).GetString();

        [Fact]
        public void WhileTheGameRunsTheTimerCountsDownToEachLifeAndStopsAtTheCapOfFive()
        {
            using var run = new GameRun();
            // Three lives to refill, as after a life from a friend while three were missing.
            run.Seed(Progress(3, Timer(3, 3, 20, 0)), 1);
            var output = run.Play("wait 8; screen; wait 15; screen; wait 1800; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("3", Shown(Screen(output, 0), "LivesCounter"));
            Assert.StartsWith("00:1", Shown(Screen(output, 0), "LivesTimer"));
            // At 0 a life comes and the next 30 minutes (the refill time) start.
            Assert.Equal("4", Shown(Screen(output, 1), "LivesCounter"));
            Assert.StartsWith("29:5", Shown(Screen(output, 1), "LivesTimer"));
            // The fifth life stops the timer though one more was to come.
            Assert.Equal("5", Shown(Screen(output, 2), "LivesCounter"));
            Assert.Null(Shown(Screen(output, 2), "LivesTimer"));
            Assert.Equal("5", Saved(run, "lives"));
            Assert.Equal("False", Saved(run, "needTimer"));
            Assert.Equal("0", Saved(run, "livesforrecreate"));
        }

        [Fact]
        public void ARestartCountsTheTimeAwayFromTheSavedDateAndTimer()
        {
            using var run = new GameRun();
            // Saved 2000 s ago with 600 s to the next life: that one came 1400 s ago, the next is 400 s off.
            run.Seed(Progress(3, Timer(3, 2, 600, 2000)), 1);
            var output = run.Play("wait 8; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("4", Shown(Screen(output, 0), "LivesCounter"));
            Assert.StartsWith("06:3", Shown(Screen(output, 0), "LivesTimer"));
            Assert.Equal("4", Saved(run, "lives"));
            Assert.Equal("1", Saved(run, "livesforrecreate"));

            // The game's own saves, their date set back 2000 s, past the last life's timer: it is back too, and no more.
            var saves = JsonNode.Parse(run.Saves.GetRawText());
            saves["date"] = (long.Parse(Saved(run, "date")) - 2000).ToString();
            run.Seed(saves.ToJsonString(), 1);
            output = run.Play("wait 8; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("5", Shown(Screen(output, 0), "LivesCounter"));
            Assert.Null(Shown(Screen(output, 0), "LivesTimer"));
            Assert.Equal("5", Saved(run, "lives"));
            Assert.Equal("False", Saved(run, "needTimer"));
        }

        [Fact]
        public void ATimerSavedUnderACommaCultureCountsOnUnderAnother()
        {
            using var run = new GameRun();
            // 600.5 s to the next life, as a German device wrote it.
            run.Seed(Progress(3, Timer(3, 2, 600, 0).Replace("\"600\"", "\"600,5\"")), 1);
            var output = run.Play("wait 8; screen");

            Assert.Equal("3", Shown(Screen(output, 0), "LivesCounter"));
            Assert.StartsWith("09:5", Shown(Screen(output, 0), "LivesTimer"));
            Assert.Equal("2", Saved(run, "livesforrecreate"));

            run.Culture = "de_DE.UTF-8";
            run.Play("wait 8");
            Assert.DoesNotContain(",", Saved(run, "timer"));
        }

        [Fact]
        public void BuyingLivesInTheWindowOfRetryWithoutLivesTakesCoinsSavesTheLivesAndReplaysTheLevel()
        {
            // Level 14 is lost in three moves for a chain of three (see LevelTests).
            const string lose = "click levelInfoPlay; wait 2; click x0y0z0; wait 0.1; click x5y0z0; wait 0.5; "
                + "click x1y0z0; wait 0.1; click x1y0z0; wait 0.1; click x1y0z0; wait 0.1; click x4y0z0; wait 0.5; "
                + "click x2y0z0; wait 0.1; click x3y0z0; wait 2.5";
            using var run = new GameRun();
            run.Seed(Progress(13, "\"second\":\"True\",\"lives\":\"1\","), 1);
            var output = run.Play("wait 8; click Marker(Clone)#14; wait 3; " + lose + "; click Retry; wait 2; screen; "
                + "click CloseButton; wait 2; screen; click Retry; wait 2; screen; click BuyButton; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            string window = Screen(output, 0);
            Assert.True(Has(window, "AddLiveWindow(Clone)"), window);
            Assert.Equal("100", Shown(window, "Price"));
            // Closed without buying, the level-failed window is back and its Retry opens the lives window again.
            string closed = Screen(output, 1);
            Assert.True(Has(closed, "LevelFailedAdditive(Clone)") && !Has(closed, "AddLiveWindow(Clone)"), closed);
            Assert.True(Has(Screen(output, 2), "AddLiveWindow(Clone)"), Screen(output, 2));
            string bought = output.Substring(output.IndexOf("> click BuyButton"));
            Assert.Contains("[scene] loading loc1", bought);
            string replay = Screen(output, 3);
            Assert.False(Has(replay, "AddLiveWindow(Clone)"), replay);
            Assert.Equal("Level 14", Shown(replay, "LevelNumber"));
            // Five lives for 100 coins.
            Assert.Equal("200", Saved(run, "userMoney"));
            Assert.Equal("5", Saved(run, "lives"));
        }

        [Fact]
        public void OnAndroidAWatchedVideoGivesALifeAndLoadsTheMarkersLevel()
        {
            using var run = new GameRun();
            run.Seed(Progress(3, "\"second\":\"True\",\"lives\":\"0\","), 1);
            // The rewarded zone ids are set on Android and iOS only: elsewhere no video is offered.
            var output = run.Play("wait 8; click Marker(Clone)#4; wait 2; screen; click WatchVideoButton; wait 3; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("[Fuse] PreloadAdForZoneID YOUR_ZONE_ID_REWARD_LIFE_ANDROID", output);
            string window = Screen(output, 0);
            Assert.True(Has(window, "AddLiveWindow(Clone)") && Has(window, "WatchVideoButton"), window);
            string watched = output.Substring(output.IndexOf("> click WatchVideoButton"));
            Assert.Contains("[Fuse] ShowAdForZoneID YOUR_ZONE_ID_REWARD_LIFE_ANDROID", watched);
            Assert.Contains("[Fuse] RegisterEvent Watch Rewarded (Life) 004", watched);
            Assert.Contains("[scene] loading loc1", watched);
            Assert.Equal("Level 4", Shown(Screen(output, 1), "LevelNumber"));
            Assert.Equal("1", Saved(run, "lives"));
            Assert.Equal("300", Saved(run, "userMoney"));
        }

        [Fact]
        public void AskingFriendsForLivesWhileLoggedOutLogsInAndThenOpensTheAskWindow()
        {
            using var run = new GameRun();
            run.Seed(Progress(3, "\"second\":\"True\",\"lives\":\"0\","), 1);
            File.WriteAllText(Path.Combine(run.DataFolder, "server.json"),
                "{\"users\":{\"player1\":{\"id\":\"1001\",\"name\":\"Anna\",\"friends\":[\"player2\"]},\"player2\":{\"id\":\"1002\",\"name\":\"Boris\",\"level\":4}}}");
            // The ask button shows once the age gate's criteria are met (the Terms stand-in on a device).
            var output = run.Play("wait 8; click Marker(Clone)#4; wait 2; click AskButton; wait 1; screen; click SignInButton; wait 3; screen; "
                + "click AskGiftButton; wait 2; screen", "--platform", "Android");

            Assert.DoesNotContain("[exception]", output);
            Assert.True(Has(Screen(output, 0), "FBConsequences(Clone)"), Screen(output, 0));
            string ask = Screen(output, 1);
            Assert.Contains("[server] auth player1: 200", output);
            Assert.True(Has(ask, "AskGiftWindow(Clone)") && !Has(ask, "AddLiveWindow(Clone)"), ask);
            Assert.Equal("Boris", Shown(ask, "FriendName"));
            Assert.Contains("[server] request player1: 200", output);
            var request = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.DataFolder, "server.json"))).RootElement.GetProperty("requests")[0];
            Assert.Equal("player2", request.GetProperty("to").GetString());
            Assert.False(Has(Screen(output, 2), "AskGiftWindow(Clone)"), Screen(output, 2));
        }
    }
}
