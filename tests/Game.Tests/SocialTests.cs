/*
 * Runs the game through GameRun scripts of clicks and waits, then checks the screen dumps and log
 * lines in the output and the JSON files left in the run's data folder. Start seeds each run's
 * playerprefs.json and server.json before Play. Screen cuts single dumps out of the output, and
 * Json reads a file back once the run has ended. The gift test passes state between Anna's and
 * Boris's runs by copying server.json from one data folder to the other, so their runs must happen
 * in that order.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// Facebook and the game's server: login and logout, friends on the map, the win screen's leaderboard,
    /// gifts and the inbox, sharing and the Open Graph story. The server stand-in keeps its users in
    /// server.json: player1 (Anna, the one logged in unless fb.user says otherwise) is a friend of player2 (Boris).
    /// </summary>
    public class SocialTests
    {
        /// <summary>
        /// Given after --platform in the runs that score, gift, ask or share. The other runs pass
        /// no platform.
        /// </summary>
        const string Android = "Android";

        /// <summary>
        /// Users are keyed by login name, and scores by the level number as a string. The tests
        /// depend on these numbers: Boris's 150 on level 9 fills the win leaderboard, and Clara's
        /// 420 on level 5 places her picture. Dan has only a "level" field and is not in player1's
        /// friends.
        /// </summary>
        const string Server = "{\"users\":{\"player1\":{\"id\":\"1001\",\"name\":\"Anna\",\"friends\":[\"player2\",\"player3\"]},"
            + "\"player2\":{\"id\":\"1002\",\"name\":\"Boris\",\"scores\":{\"9\":150}},"
            + "\"player3\":{\"id\":\"1003\",\"name\":\"Clara\",\"scores\":{\"5\":420}},"
            + "\"player4\":{\"id\":\"1004\",\"name\":\"Dan\",\"level\":2}}}";

        // The tile pairs that win level 9 (two rounds of a line of tiles: only the two ends are free).
        const string WinLevel9 = "click Marker(Clone)#9; wait 3; click levelInfoPlay; wait 2; "
            + "click x0y0z0; wait 0.1; click x3y0z0; wait 0.5; click x1y0z0; wait 0.1; click x2y0z0; wait 1.5; "
            + "click x0y0z0; wait 0.1; click x5y0z0; wait 0.5; click x1y0z0; wait 0.1; click x4y0z0; wait 0.5; "
            + "click x2y0z0; wait 0.1; click x3y0z0; wait 20";

        // The tile pairs that win level 10 as dealt with random.seed=1 (a bridge with locked tiles and associate pairs).
        const string WinLevel10 = "click Marker(Clone)#10; wait 3; click levelInfoPlay; wait 2; "
            + "click x5y0z0; wait 0.1; click x5y0z1; wait 1.5; click x4y0z0; wait 0.1; click x4y0z1; wait 1.5; "
            + "click x3y0z0; wait 0.1; click x3y0z1; wait 1.5; click x2y0z0; wait 0.1; click x0y0z1; wait 1.5; "
            + "click x0y0z0; wait 0.1; click x1y0z0; wait 1.5; click x1y0z1; wait 0.1; click x2y0z1; wait 1.5; "
            + "click x0y0z0; wait 0.1; click x0y1z1; wait 1.5; click x1y1z0; wait 0.1; click x1y2z1; wait 20";

        // Saves past the tutorial with levels 1..completed done; loggedIn: logged in by hand before, so the
        // game logs in on its own at the start. The server's users are laid down beside them.
        static GameRun Start(int completed, bool loggedIn, string moreSaves = "")
        {
            var run = new GameRun();
            // Each completed level adds two keys, each ending in a comma. For example, completed=2
            // gives the Level 1 and Level 2 completed and stars pairs. With completed=0 the range
            // is empty and nothing is added.
            string levels = string.Concat(Enumerable.Range(1, completed).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            // The saves are a JSON object written as text, later stored as one string value.
            // Because the fixed keys close the object, every moreSaves entry must end with a
            // comma, as the levels do.
            string saves = "{" + levels + moreSaves + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"300\"}";
            // The two anonymous types differ, so the variable is typed object. System.Text.Json
            // writes object-typed properties by their runtime type, so the login flag still
            // reaches the file.
            object strings = loggedIn ? new { AllSavesTitle = saves, IS_LOGIN_TO_FB_WITH_CONSEQUECE = "True" } : new { AllSavesTitle = saves };
            // ZeroFueLevelIsCompleted is set both as an int pref and inside the saves string.
            File.WriteAllText(Path.Combine(run.DataFolder, "playerprefs.json"), JsonSerializer.Serialize(new { ints = new { ZeroFueLevelIsCompleted = 1 }, strings }));
            // Each run gets a fresh copy of the users. The game's writes to this file (scores,
            // gifts, requests) remain in the data folder for the assertions and for copying.
            File.WriteAllText(Path.Combine(run.DataFolder, "server.json"), Server);
            return run;
        }

        /// <summary>
        /// Part n+1 of the split is the text after the n-th "screen" command (counting from 0). It
        /// is cut at the next echoed command, "\n&gt; ". For "screen; click X; screen", n=1 gives
        /// the dump that follows the click. If there are fewer dumps than n+1, the index throws.
        /// </summary>
        static string Screen(string output, int n) => output.Split("> screen")[n + 1].Split("\n> ")[0];

        /// <summary>
        /// Parses the file as it stands after Play has returned.
        /// </summary>
        static JsonElement Json(GameRun run, string file) => JsonDocument.Parse(File.ReadAllText(Path.Combine(run.DataFolder, file))).RootElement;

        [Fact]
        public void LoginFromTheMapButtonAndTheSettingsWhereLogoutIsToo()
        {
            // Logged out at the start, so the map offers its login button.
            using var run = Start(3, false);
            // Screen 0 follows the first login click. Screen 1 is the settings while logged in,
            // and screen 2 is the settings after logout.
            var output = run.Play("wait 8; click FBLoginButton; wait 1; screen; click SignInButton; wait 2; click OptionsButton; wait 1; screen; "
                + "click FbLogOutButton; wait 1; screen; click FbLogInButton; wait 1; click SignInButton; wait 2");

            Assert.DoesNotContain("[exception]", output);
            Assert.True(Has(Screen(output, 0), "FBConsequences(Clone)"), output);
            // Keeps only the login, auth and logout markers, in output order. The Equal below
            // therefore checks their sequence: each login click is followed by a login and an
            // auth, with one logout between the two logins.
            string[] logins = Regex.Matches(output, "> click (FBLoginButton|FbLogInButton)|\\[FB\\] login as player1|\\[server\\] auth player1: 200|\\[FB\\] LogOut")
                .Select(m => m.Value).ToArray();
            Assert.Equal(new[] { "> click FBLoginButton", "[FB] login as player1", "[server] auth player1: 200", "[FB] LogOut",
                "> click FbLogInButton", "[FB] login as player1", "[server] auth player1: 200" }, logins);
            Assert.True(Has(Screen(output, 1), "FbLogOutButton") && !Has(Screen(output, 1), "FbLogInButton"), Screen(output, 1));
            Assert.True(Has(Screen(output, 2), "FbLogInButton") && !Has(Screen(output, 2), "FbLogOutButton"), Screen(output, 2));
            // The flag is read after the second login, so logging out did not leave it cleared.
            Assert.Equal("True", run.Prefs.GetProperty("strings").GetProperty("IS_LOGIN_TO_FB_WITH_CONSEQUECE").GetString());
            Assert.Equal("1", run.Saves.GetProperty("keySaveFirstFBLogin").GetString());
        }

        [Fact]
        public void EachFriendsPictureStandsOnTheMarkerOfTheFriendsLevel()
        {
            using var run = Start(3, true);
            // The single dump is taken after the automatic login, once the map shows friends.
            var output = run.Play("wait 8; screen");

            Assert.DoesNotContain("[exception]", output);
            // Clara's best level is 5 and Boris's 9 (the highest with a score); Dan (level 2) is no friend of Anna's.
            var markers = Screen(output, 0).Split("Marker(Clone)").Skip(1).ToList();
            // Skip(1) drops the text before the first marker, so index i is level i+1 as long as
            // the dump lists markers in level order. Level 5 is index 4, which markers[4] checks.
            var withPicture = Enumerable.Range(0, markers.Count).Where(i => markers[i].Contains("map-ava(Clone)")).Select(i => i + 1);
            Assert.Equal(new[] { 5, 9 }, withPicture);
            Assert.Contains("FriendPicture", markers[4]);
        }

        [Fact]
        public void TheWinSendsTheScoreAndShowsTheFriendsLeaderboardAndTheFriendPassed()
        {
            // With levels 1 to 8 done, level 9 is open for WinLevel9.
            using var run = Start(8, true);
            var output = run.Play("wait 8; " + WinLevel9 + "; screen; click TodayFilter; wait 1; screen", "--platform", Android);

            Assert.DoesNotContain("[exception]", output);
            // Written by the game when the level is won.
            string score = run.Saves.GetProperty("Level 9:score").GetString();
            // ToString gives the raw number text, so the saved string and the server's number
            // compare as equal text.
            Assert.Equal(score, Json(run, "server.json").GetProperty("users").GetProperty("player1").GetProperty("scores").GetProperty("9").ToString());
            string won = Screen(output, 0);
            // Clara has no level 9 score, so only Anna and Boris are listed, with Anna first.
            Assert.Equal(new[] { "Anna", "Boris" }, Regex.Matches(won, "LBName \\[text=(\\w+)\\]").Select(m => m.Groups[1].Value));
            Assert.Equal(new[] { score, "150" }, Regex.Matches(won, "LBScore \\[text=(\\d+)\\]").Select(m => m.Groups[1].Value));
            Assert.True(Has(won, "PassFriend(Clone)"), won);
            Assert.Equal("Boris", Shown(won, "FriendName"));
            Assert.Equal(score, Shown(won, "MyScore"));
            // A filter tab asks the server again.
            Assert.Equal(2, Regex.Matches(output.Substring(output.IndexOf("> click TodayFilter")), "\\[server\\] score player1: 200").Count);
            Assert.Equal("tab_active_normal", Shown(Screen(output, 1), "TodayFilter", "spriteName"));
        }

        [Fact]
        public void TheLevelInfoListsTheFriendsBestScoresOnThatLevel()
        {
            using var run = Start(8, true);
            // Opens level 9's info without playing it.
            var output = run.Play("wait 8; click Marker(Clone)#9; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            // Boris has a best score on level 9; Clara has one on level 5 only.
            string info = Screen(output, 0);
            Assert.Equal(new[] { "Boris" }, Regex.Matches(info, "LBName \\[text=(\\w+)\\]").Select(m => m.Groups[1].Value));
            Assert.Equal("150", Shown(info, "LBScore"));
        }

        [Fact]
        public void AWinAboveTheServersLevelSendsTheEarlierLevelsSavedScores()
        {
            // Levels 1-9 were played logged out: their scores are only in the saves; the server has none of Anna's.
            using var run = Start(9, true, string.Concat(Enumerable.Range(1, 9).Select(i => "\"Level " + i + ":score:\":\"" + (100 + i) + "\",")));
            // With random.seed=1, the deal matches the pairs in WinLevel10.
            var output = run.Play("wait 8; " + WinLevel10, "--set", "random.seed=1");

            Assert.DoesNotContain("[exception]", output);
            var scores = Json(run, "server.json").GetProperty("users").GetProperty("player1").GetProperty("scores");
            // Level i was saved as 100+i (level 3 as 103). Each value must reach the server
            // unchanged after the level 10 win.
            Assert.Equal(Enumerable.Range(1, 9).Select(i => 100 + i), Enumerable.Range(1, 9).Select(i => scores.GetProperty(i.ToString()).GetInt32()));
            Assert.Equal(run.Saves.GetProperty("Level 10:score").GetString(), scores.GetProperty("10").ToString());
        }

        [Fact]
        public void AGiftAndAnAskForALifeReachTheFriendsInboxWhereAcceptingGrantsAndSavesThem()
        {
            // Boris (player2, no lives) sends Anna a boost and asks her for a life.
            using var boris = Start(3, true, "\"lives\":\"0\",\"second\":\"True\",\"isonline\":\"True\",\"needTimer\":\"True\",\"livesforrecreate\":\"5\",\"timer\":\"600\",\"date\":\""
                + System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "\",");
            // fb.user=player2 makes Boris the one logged in. Screen 0 comes before the gift and
            // screen 1 after it. Marker 4 is clicked with no lives, so asking is offered.
            var sent = boris.Play("wait 8; screen; click GiftsButton; wait 1; click SendGiftButton; wait 1; screen; "
                + "click Marker(Clone)#4; wait 1; click AskButton; wait 1; click AskGiftButton; wait 1", "--set", "fb.user=player2", "--platform", Android);

            Assert.DoesNotContain("[exception]", sent);
            Assert.True(Has(Screen(sent, 0), "GiftsButton") && !Has(Screen(sent, 1), "GiftsButton"), sent);
            Assert.Contains("[server] gift player2: 200", sent);
            Assert.Contains("[server] request player2: 200", sent);
            // One request for the gift and one for the ask.
            Assert.Equal(2, Regex.Matches(sent, "\\[FB\\] AppRequest").Count);

            // Anna's inbox: she takes the boost and sends Boris the life he asked for.
            using var anna = Start(3, true);
            // Overwrites the copy Start wrote, so the gift and ask that Boris's run recorded reach
            // Anna's inbox.
            File.Copy(Path.Combine(boris.DataFolder, "server.json"), Path.Combine(anna.DataFolder, "server.json"), true);
            var inbox = anna.Play("wait 8; click MessengesButton; wait 1; screen; click ClickAcceptButton; wait 1; click AskedHelpButton; wait 1; screen; "
                + "click ClickSendHelpButton; wait 1; click CloseButton; wait 1; screen");

            Assert.DoesNotContain("[exception]", inbox);
            string gifts = Screen(inbox, 0);
            // Two messages: the boost and the request for a life.
            Assert.Equal("2", Shown(gifts, "MessengesCount"));
            Assert.Equal("Boris", Shown(gifts, "SenderName"));
            Assert.Equal("Your friend sent you a Hint!", Shown(gifts, "Description"));
            Assert.Equal("Your friend asks you for a life.", Shown(Screen(inbox, 1), "Description"));
            // The third dump is taken once both messages have been handled and the window closed.
            Assert.False(Has(Screen(inbox, 2), "MessengesButton"), Screen(inbox, 2));
            // Accepting the hint is kept in Anna's saves.
            Assert.Equal("1", anna.Saves.GetProperty("help_boost").GetString());

            // Boris takes the life.
            File.Copy(Path.Combine(anna.DataFolder, "server.json"), Path.Combine(boris.DataFolder, "server.json"), true);
            // Boris's data folder is reused, so his saves still hold 0 lives. Accepting Anna's
            // life raises them to 1.
            var life = boris.Play("wait 8; click MessengesButton; wait 1; screen; click ClickAcceptButton; wait 1", "--set", "fb.user=player2");

            Assert.Equal("Your friend sent you a life!", Shown(Screen(life, 0), "Description"));
            Assert.Equal("Anna", Shown(Screen(life, 0), "SenderName"));
            Assert.Equal("1", boris.Saves.GetProperty("lives").GetString());
        }

        [Fact]
        public void AnAskForALifeThatTheServerFailsStillClosesTheAskWindow()
        {
            // Nothing listens on port 9 here: the ask's request fails with no answer.
            using var run = Start(3, true, "\"lives\":\"0\",\"second\":\"True\",\"isonline\":\"True\",\"needTimer\":\"True\",\"livesforrecreate\":\"5\",\"timer\":\"600\",\"date\":\""
                + System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "\",");
            // Screen 0 is taken with the ask window open, and screen 1 after the ask click with
            // the failing request.
            var output = run.Play("wait 8; click Marker(Clone)#4; wait 1; click AskButton; wait 1; screen; click AskGiftButton; wait 1; screen",
                "--set", "server.url=http://127.0.0.1:9", "--platform", Android);

            Assert.DoesNotContain("[exception]", output);
            Assert.True(Has(Screen(output, 0), "AskGiftWindow(Clone)"), Screen(output, 0));
            Assert.False(Has(Screen(output, 1), "AskGiftWindow(Clone)"), Screen(output, 1));
        }

        [Fact]
        public void LoginOnTheWinScreenPostsTheOpenGraphStoryAndItsButtonThenSharesTheLevel()
        {
            // Level 5 was won while logged out: its Open Graph story waits for a login.
            using var run = Start(8, false, "\"lastCompletedLevelForOpenGraphKey\":\"5\",\"lastCompletedLevelSendenToOGSKey\":\"0\",");
            // Level 9 is won while logged out, which shows the connect window. ConnectButton and
            // SignInButton then log in on the win screen, and FbButton shares.
            var output = run.Play("wait 8; " + WinLevel9 + "; screen; click ConnectButton; wait 1; click SignInButton; wait 5; screen; click FbButton; wait 1",
                "--platform", Android);

            Assert.DoesNotContain("[exception]", output);
            string won = Screen(output, 0), loggedIn = Screen(output, 1);
            Assert.True(Has(won, "ConnectToFBWindow(Clone)"), won);
            Assert.Equal("Connect", Shown(won, "FbLabel"));
            Assert.Equal("Share", Shown(loggedIn, "FbLabel"));
            Assert.True(Has(loggedIn, "LBItem(Clone)"), loggedIn);
            // facebook.json records the posts and shares made during the run.
            var facebook = Json(run, "facebook.json");
            var post = facebook.GetProperty("posts")[0];
            Assert.Equal("/me/mahjongft:complete", post.GetProperty("path").GetString());
            // The level form field is checked as text that contains the title of level 5, the
            // level waiting for its story.
            Assert.Contains("\"title\":\"level 5\"", post.GetProperty("form").GetProperty("level").GetString());
            // Starts at "0" in moreSaves and reads "1" once the story has been posted.
            Assert.Equal("1", run.Saves.GetProperty("lastCompletedLevelSendenToOGSKey").GetString());
            var share = facebook.GetProperty("shares")[0];
            Assert.Equal("Anna completed a level in Mahjong Fairy Tiles!", share.GetProperty("description").GetString());
            Assert.Equal("https://cdn.example/share.png", share.GetProperty("picture").GetString());
        }
    }
}
