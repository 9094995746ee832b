using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// A level played from the map. The levels used have lines of tiles ("line_dim-4", "line_dim-6"):
    /// only the two end tiles are free, and the grid is fixed so that they always match, which makes
    /// every move known in advance whatever types the grid drew.
    /// </summary>
    public class LevelTests
    {
        // Saves past the tutorial with levels 1..completed done, so the next marker is the new one.
        internal static string Progress(int completed, string more = "")
        {
            string levels = string.Concat(Enumerable.Range(1, completed).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            return "{" + levels + more + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"300\"}";
        }

        // The commands that click a marker of the map.
        static string Marker(int markerId) => "click Marker(Clone)#" + markerId;

        [Fact]
        public void AMarkerWithLivesLoadsItsLevelSceneAndWithoutLivesOpensTheLivesWindow()
        {
            using var run = new GameRun();
            run.Seed(Progress(10), 1);
            var output = run.Play("wait 8; " + Marker(11) + "; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("[scene] loading loc1", output.Substring(output.IndexOf("> " + Marker(11))));
            Assert.Equal("Level 11", Shown(Screen(output, 0), "LevelNumber"));

            using var noLives = new GameRun();
            noLives.Seed(Progress(10, "\"second\":\"True\",\"lives\":\"0\","), 1);
            output = noLives.Play("wait 8; " + Marker(11) + "; wait 3; screen");

            Assert.DoesNotContain("[scene] loading loc1", output);
            Assert.True(Has(Screen(output, 0), "AddLiveWindow(Clone)"), output);
        }

        [Fact]
        public void LevelInfoShowsTasksStarScoresAndBestStarsAndItsButtonsPlayOrGoBack()
        {
            using var run = new GameRun();
            run.Seed(Progress(10).Replace("\"Level 10:stars:\":\"3\"", "\"Level 10:stars:\":\"2\""), 1);
            var output = run.Play("wait 8; " + Marker(10) + "; wait 3; screen; click levelInfoBack; wait 3; screen; "
                + Marker(10) + "; wait 3; click levelInfoPlay; wait 2; screen");

            Assert.DoesNotContain("[exception]", output);
            string info = Screen(output, 0);
            Assert.Equal("Level 10", Shown(info, "LevelNumber"));
            Assert.Equal("Unlock 2 locked tiles", Shown(info, "Task1"));
            Assert.Equal("Match 2 related pairs", Shown(info, "Task2"));
            Assert.Equal(new[] { "150", "250", "350" }, new[] { "StarScore1", "StarScore2", "StarScore3" }.Select(s => Shown(info, s)));
            Assert.True(Has(info, "Star1") && Has(info, "Star2") && !Has(info, "Star3"), info);
            Assert.False(Has(info, "x0y0z0"), info);

            string back = Screen(output, 1);
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click levelInfoBack")));
            Assert.False(Has(back, "levelInfoWin(Clone)"), back);

            string played = Screen(output, 2);
            Assert.False(Has(played, "levelInfoWin(Clone)"), played);
            Assert.Equal(12, Regex.Matches(played, "^ *x\\dy0z\\d \\[texture=", RegexOptions.Multiline).Count);
        }

        [Fact]
        public void EachRoundIsBuiltFromAGeneratedOrAPredefinedGridWithItsLockedTiles()
        {
            using var run = new GameRun();
            run.Seed(Progress(10), 1);
            var output = run.Play("wait 8; " + Marker(11) + "; wait 3; click levelInfoPlay; wait 2; screen; "
                + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 2; screen");

            Assert.DoesNotContain("[exception]", output);
            // Round 1, "line_dim-4": four tiles in a row, the second locked (a locked texture has no "b").
            string first = Screen(output, 0);
            var tiles = Regex.Matches(first, "^ *(x\\dy\\dz\\d) \\[texture=(\\w+)\\]", RegexOptions.Multiline);
            Assert.Equal(new[] { "x0y0z0", "x1y0z0", "x2y0z0", "x3y0z0" }, tiles.Select(t => t.Groups[1].Value));
            Assert.Matches("^\\d+$", Shown(first, "x1y0z0", "texture"));
            Assert.Equal(3, tiles.Count(t => t.Groups[2].Value.StartsWith("b")));
            Assert.Equal(Shown(first, "x0y0z0", "texture"), Shown(first, "x3y0z0", "texture"));

            // Round 2, the predefined "tower8" of Levels/grids: two columns of four, none locked.
            string second = Screen(output, 1);
            tiles = Regex.Matches(second, "^ *(x\\dy\\dz\\d) \\[texture=(\\w+)\\]", RegexOptions.Multiline);
            Assert.Equal(8, tiles.Count);
            Assert.True(Has(second, "x1y3z0"), second);
            Assert.All(tiles, t => Assert.StartsWith("b", t.Groups[2].Value));
        }

        [Fact]
        public void FreeTilesOfOneTypeMatchForScoreAndUnlockTheirNeighbours()
        {
            using var run = new GameRun();
            run.Seed(Progress(10), 1);
            // Six seconds on the level info let the speed-match time run out before the first match.
            var output = run.Play("wait 8; " + Marker(11) + "; wait 6; click levelInfoPlay; wait 2; screen; "
                + "click x0y0z0; wait 0.1; click x2y0z0; wait 0.5; screen; click x3y0z0; wait 0.5; screen; "
                + Match("x1y0z0", "x2y0z0") + "; wait 2; screen");

            Assert.DoesNotContain("[exception]", output);
            string start = Screen(output, 0), blocked = Screen(output, 1), matched = Screen(output, 2), solved = Screen(output, 3);
            // A click on the blocked x2 takes nothing away.
            Assert.True(Has(blocked, "x0y0z0") && Has(blocked, "x2y0z0") && Has(blocked, "x3y0z0"), blocked);
            Assert.Equal("0", Shown(blocked, "Scores"));
            // The selected x0 and the free x3 of its type go: 2 x 10 for the pair, 15 for the locked x1 beside it.
            Assert.False(Has(matched, "x0y0z0") || Has(matched, "x3y0z0"), matched);
            Assert.Equal("35", Shown(matched, "Scores"));
            Assert.Equal("23", Shown(matched, "Steps"));
            Assert.Equal("b" + Shown(start, "x1y0z0", "texture"), Shown(matched, "x1y0z0", "texture"));
            // The second match comes within the speed-match time (level 1); a multi-match when it is the same type.
            Assert.Equal("55", Shown(solved, "Scores"));
            Assert.Equal("1", Shown(solved, "SpeedMatchLevel"));
            bool sameType = Shown(start, "x0y0z0", "texture") == "b" + Shown(start, "x1y0z0", "texture");
            Assert.Equal(sameType ? "1" : "0", Shown(solved, "MultiMatchLevel"));
            // The emptied grid gives way to the next round.
            Assert.True(Has(solved, "x1y3z0"), solved);
        }

        [Fact]
        public void ThreeQuickMatchesInARowEachRaiseTheSpeedMatchLevelAndScore()
        {
            using var run = new GameRun();
            run.Seed(Progress(13), 1);
            var output = run.Play("wait 8; " + Marker(14) + "; wait 3; click levelInfoPlay; wait 2; "
                + "click x0y0z0; wait 0.1; click x5y0z0; wait 0.1; click x1y0z0; wait 0.1; click x4y0z0; wait 0.1; "
                + "click x2y0z0; wait 0.1; click x3y0z0; wait 0.5; screen");

            Assert.DoesNotContain("[exception]", output);
            // Three matches within a second: 20 x 1, 20 x 2 and 20 x 3, with the speed-match trails still flying.
            string done = Screen(output, 0);
            Assert.Equal("120", Shown(done, "Scores"));
            Assert.Equal("3", Shown(done, "SpeedMatchLevel"));
        }

        [Fact]
        public void TasksAreCheckedAsTheyAreMetAndTheTimerEndsTheLevel()
        {
            using var run = new GameRun();
            run.Seed(Progress(11), 1);
            var output = run.Play("wait 8; " + Marker(12) + "; wait 3; click levelInfoPlay; wait 2; screen; "
                + Match("x0y0z0", "x3y0z0") + "; screen; wait 40; screen");

            Assert.DoesNotContain("[exception]", output);
            string start = Screen(output, 0), unlocked = Screen(output, 1), end = Screen(output, 2);
            Assert.Equal("0/1", Shown(start, "UnlockNLockedCount"));
            Assert.Equal("300", Shown(start, "TargetScore"));
            Assert.StartsWith("00:3", Shown(start, "Timer"));
            Assert.False(Has(start, "UnlockNLockedCheck"), start);
            // Unlocking x1 meets "unlock 1 locked tile"; the score task is left.
            Assert.True(Has(unlocked, "UnlockNLockedCheck"), unlocked);
            Assert.False(Has(unlocked, "LevelFailedAdditive(Clone)"), unlocked);
            Assert.Equal("00:00", Shown(end, "Timer"));
            Assert.True(Has(end, "LevelFailedAdditive(Clone)"), end);
            Assert.Equal("4", run.Saves.GetProperty("lives").GetString());
        }

        [Fact]
        public void AMissedTimedGoalEndsTheLevelAsFailedBeforeTheLevelsTime()
        {
            using var run = new GameRun();
            // Level 2: the first grid in 60 s, in a level of 90 s; its hints and the freeze unlock already seen.
            run.Seed(Progress(1, "\"fuealreadyshow5\":\"true\",\"fuealreadyshow6\":\"true\",\"fuealreadyshow7\":\"true\","
                + "\"fuealreadyshow10\":\"true\",\"fuealreadyshow12\":\"true\",\"freeze_boostboostUnlockShow\":\"True\","), 1);
            var output = run.Play("wait 8; " + Marker(2) + "; wait 3; click levelInfoPlay; wait 2; screen; wait 55; screen; wait 5; screen");

            Assert.DoesNotContain("[exception]", output);
            string start = Screen(output, 0), late = Screen(output, 1), end = Screen(output, 2);
            Assert.StartsWith("00: 5", Shown(start, "SolveFirstGridByNTimeCount"));
            Assert.False(Has(late, "LevelFailed(Clone)"), late);
            Assert.True(Has(end, "LevelFailed(Clone)"), end);
            Assert.StartsWith("00:2", Shown(end, "Timer"));
            Assert.Equal("4", run.Saves.GetProperty("lives").GetString());
        }

        [Fact]
        public void WinningGivesStarsAndCoinsFromTheScoreSavesThemAndContinueOpensTheNextMarker()
        {
            using var run = new GameRun();
            run.Seed(Progress(8), 1);
            var output = run.Play("wait 8; " + Marker(9) + "; wait 3; click levelInfoPlay; wait 2; "
                + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 1; "
                + Match("x0y0z0", "x5y0z0") + "; " + Match("x1y0z0", "x4y0z0") + "; " + Match("x2y0z0", "x3y0z0")
                + "; screen; wait 20; screen; click Continue; wait 5; screen");

            Assert.DoesNotContain("[exception]", output);
            // Five matches, each within the speed-match time of the one before (the first within that of
            // the level's start): at least 20 x 1, 2, 3, 4, 5 (more for a multi-match of one type twice).
            int matched = int.Parse(Shown(Screen(output, 0), "Scores"));
            Assert.InRange(matched, 300, 1000);
            string won = Screen(output, 1);
            Assert.Equal("Level 9", Shown(won, "CompletedLevelNumber"));
            // Then 1 for each tile of the next round left on the board and 2 for each of the 5
            // seconds played; stars at 150, 250 and 350 (params/LevelsStars), a coin for 10 points.
            var saves = run.Saves;
            int score = int.Parse(saves.GetProperty("Level 9:score:").GetString());
            int stars = 1 + (score >= 250 ? 1 : 0) + (score >= 350 ? 1 : 0);
            Assert.Equal(matched + 4 + 10, score);
            Assert.Equal(score.ToString(), Shown(won, "YourScore"));
            Assert.Equal((score / 10).ToString(), Shown(won, "Coins"));
            Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Has(won, "WonStar" + i)));
            Assert.Equal(stars.ToString(), saves.GetProperty("Level 9:stars:").GetString());
            Assert.Equal("True", saves.GetProperty("Level 9:completed:").GetString());
            Assert.Equal((300 + score / 10).ToString(), saves.GetProperty("userMoney").GetString());
            Assert.Equal("9", saves.GetProperty("lastCompletedLevelNumberKey44").GetString());

            // Continue goes back to the map, where marker 10 is the new one (its totem shows).
            string map = Screen(output, 2);
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click Continue")));
            Assert.Matches("Number \\[text=10\\]\\n *Stars\\n *Totem", map);
            Assert.Equal("10", saves.GetProperty("KEY_FOR_LAST_NEW_LEVEL").GetString());
        }

        [Fact]
        public void LosingCostsALifeAndRetryReplaysTheLevelUntilNoLivesAreLeftWhileQuitGoesToTheMap()
        {
            // Three moves for a chain of three: a click on the selected tile again breaks the chain.
            string lose = "click levelInfoPlay; wait 2; " + Match("x0y0z0", "x5y0z0")
                + "; click x1y0z0; wait 0.1; click x1y0z0; wait 0.1; " + Match("x1y0z0", "x4y0z0") + "; "
                + Match("x2y0z0", "x3y0z0") + "; wait 2; screen";
            using var run = new GameRun();
            run.Seed(Progress(13, "\"second\":\"True\",\"lives\":\"2\","), 1);
            var output = run.Play("wait 8; " + Marker(14) + "; wait 3; " + lose + "; click Retry; wait 3; " + lose
                + "; click Retry; wait 2; screen");

            Assert.DoesNotContain("[exception]", output);
            string lost = Screen(output, 0);
            Assert.Equal("0", Shown(lost, "Steps"));
            Assert.Equal("2/3", Shown(lost, "ChainCount"));
            Assert.True(Has(lost, "LevelFailedAdditive(Clone)"), lost);
            string retry = output.Substring(output.IndexOf("> click Retry"));
            Assert.Contains("[scene] loading loc1", retry.Substring(0, retry.IndexOf("> screen")));
            // The second loss leaves no lives: Retry opens the lives window instead of the level.
            string noLives = Screen(output, 2);
            Assert.DoesNotContain("[scene]", output.Substring(output.LastIndexOf("> click Retry")));
            Assert.True(Has(noLives, "AddLiveWindow(Clone)"), noLives);
            Assert.Equal("0", run.Saves.GetProperty("lives").GetString());

            using var quit = new GameRun();
            quit.Seed(Progress(13), 1);
            output = quit.Play("wait 8; " + Marker(14) + "; wait 3; " + lose + "; click Quit; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click Quit")));
            Assert.Equal("4", quit.Saves.GetProperty("lives").GetString());
        }
    }
}
