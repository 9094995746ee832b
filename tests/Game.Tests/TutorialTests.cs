using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial: the comic of a fresh start, the tutorial level (marker 0) with its hints, and the
    /// hints of later moments. The tutorial's grids are lines of tiles (params/leveldata, Levels/grids):
    /// only the two end tiles are free and the grid is fixed so that they match, so every move is known.
    /// </summary>
    public class TutorialTests
    {
        const string Comic = "wait 8; click ComixNextButton; wait 2; click ComixNextButton; wait 2; click ComixNextButton; wait 2";

        static string Match(string first, string second) => "click " + first + "; wait 0.1; click " + second + "; wait 1.5";

        [Fact]
        public void TheComicsFourthPageGoesOnToTheTutorialLevelWithItsFirstHint()
        {
            using var run = new GameRun();
            var output = run.Play(Comic + "; screen; click ComixNextButton; wait 4; screen");

            Assert.DoesNotContain("[exception]", output);
            string lastPage = Screen(output, 0), level = Screen(output, 1);
            Assert.Equal("comix_text_4", Shown(lastPage, "TextBack4", "spriteName"));
            Assert.False(Has(lastPage, "Page3"), lastPage);
            Assert.DoesNotContain("[scene] loading loc1", output.Substring(0, output.IndexOf("> screen")));
            Assert.Contains("[scene] loading loc1", output.Substring(output.LastIndexOf("> click ComixNextButton")));
            // Round 1, "tut_row4": four tiles of the level's four types (b1..b4), the two free ends alike.
            var tiles = Regex.Matches(level, "^ *(x\\dy\\dz\\d) \\[texture=(\\w+)\\]", RegexOptions.Multiline);
            Assert.Equal(new[] { "x0y0z0", "x1y0z0", "x2y0z0", "x3y0z0" }, tiles.Select(t => t.Groups[1].Value));
            Assert.All(tiles, t => Assert.Matches("^b[1-4]$", t.Groups[2].Value));
            Assert.Equal(Shown(level, "x0y0z0", "texture"), Shown(level, "x3y0z0", "texture"));
            Assert.Equal("Tap two free tiles of the same kind to match them.", Shown(level, "DialogText"));
            // Nothing is saved before the tutorial is done.
            Assert.False(run.Prefs.GetProperty("strings").TryGetProperty("AllSavesTitle", out _));
        }

        [Fact]
        public void TheTutorialLevelsHintsStopAndRestartTheControlsAndItsEndGoesToTheMapAndStartsTheSaves()
        {
            using var run = new GameRun();
            var output = run.Play(Comic + "; click ComixNextButton; wait 4; " + Match("x0y0z0", "x3y0z0") + "; screen; "
                + Match("x1y0z0", "x2y0z0") + "; wait 2; " + Match("x0y0z0", "x5y0z0") + "; screen; "
                + "click TapButton; wait 2.5; click TapButton; wait 2; "
                + Match("x0y0z0", "x5y0z0") + "; " + Match("x1y0z0", "x4y0z0") + "; " + Match("x2y0z0", "x3y0z0") + "; wait 2; "
                + Match("x0y0z0", "x0y0z3") + "; " + Match("x0y0z1", "x0y0z2") + "; wait 3; screen; "
                + "click BoostsShopButton; wait 3; screen; click BoostsShopClose; wait 2; click BoostSlot1; wait 3; screen; "
                + "click TapButton; wait 2; " + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 12; screen; "
                + "click Continue; wait 8; screen; click FueController; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            // Round 1: the first match takes the hint away. Round 2: its hint waits for taps, the tiles don't answer.
            Assert.False(Has(Screen(output, 0), "FUE(Clone)") || Has(Screen(output, 0), "x0y0z0"), Screen(output, 0));
            string waiting = Screen(output, 1);
            Assert.Equal("Well done! A tile is free when nothing covers its sides.", Shown(waiting, "DialogText"));
            Assert.True(Has(waiting, "x0y0z0") && Has(waiting, "x5y0z0") && Has(waiting, "TapButton"), waiting);
            Assert.Equal("boost-btn-inactive", Shown(waiting, "BoostsShopButton", "spriteName"));
            // Round 4: the boosts button comes on for the hint, the shop shows its own, the hint power is pointed at.
            string round4 = Screen(output, 2), shop = Screen(output, 3), hint = Screen(output, 4);
            Assert.Equal("Powers help you. Tap the powers button to see them.", Shown(round4, "DialogText"));
            Assert.Equal("boost-btn", Shown(round4, "BoostsShopButton", "spriteName"));
            Assert.Equal("Here you can buy powers. Here is the hint: you got two for free!", Shown(shop, "ShopFueText"));
            Assert.Equal("Now tap the hint power: it shows a pair.", Shown(shop, "DialogText"));
            Assert.Equal("Match the pair to finish the level.", Shown(hint, "DialogText"));
            Assert.Equal(2, Regex.Matches(hint, "^ *Hint\\(Clone\\)", RegexOptions.Multiline).Count);
            Assert.Equal("You finished the tutorial! Tap Continue to see the map.", Shown(Screen(output, 5), "DialogText"));
            // Continue: the map with its hint, which a tap closes.
            Assert.Contains("[scene] loading MainMap", output.Substring(output.IndexOf("> click Continue")));
            Assert.Equal("This is the map. Tap a level to play it.", Shown(Screen(output, 6), "DialogText"));
            Assert.False(Has(Screen(output, 7), "FUE(Clone)"), Screen(output, 7));

            Assert.Equal(1, run.Prefs.GetProperty("ints").GetProperty("ZeroFueLevelIsCompleted").GetInt32());
            // The frame rate measured while the tutorial level played (the host's 30 a second): the map keeps its water from 27.
            Assert.InRange(run.Prefs.GetProperty("ints").GetProperty("KEY_FOR_SAVE_AVERAGE_FPS").GetInt32(), 27, 30);
            var saves = run.Saves;
            Assert.Equal("True", saves.GetProperty("Level 0:completed:").GetString());
            Assert.All(new[] { 1, 2, 3, 4, 5 }, id => Assert.Equal("true", saves.GetProperty("fuealreadyshow" + id).GetString()));
            // The next start goes to the map, whose hint was shown once.
            output = run.Play("wait 8; screen");
            Assert.Contains("[scene] loading MainMap", output);
            Assert.False(Has(Screen(output, 0), "FUE(Clone)"), Screen(output, 0));
        }

        [Fact]
        public void LaterHintsShowAtANewLevelOnTheMapAtALevelsStartAndForItsTasksEachOnce()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"fuealreadyshow5\":\"true\",\"fuealreadyshow7\":\"true\","
                + "\"Level 1:completed:\":\"True\",\"Level 1:stars:\":\"3\"}", 1);
            const string level2 = "click Marker(Clone)#2; wait 3; click levelInfoPlay; wait 5; screen";
            var output = run.Play("wait 8; screen; click OkButton; wait 1; " + level2 + "; wait 2; screen; "
                + "click TapButton; wait 2.5; click TapButton; wait 3; screen; wait 90; click Quit; wait 4; screen; "
                + "click FueController; wait 3; click Marker(Clone)#1; wait 3; click levelInfoPlay; wait 3; "
                + "click x0y0z0; wait 0.1; click x1y0z0; wait 1; screen; click TapButton; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            // Level 2 is new: the map says so. Its start stops the time while its two dialogs wait for taps.
            Assert.Equal("A new level is open. Let's go on!", Shown(Screen(output, 0), "DialogText"));
            string start = Screen(output, 1), later = Screen(output, 2), closed = Screen(output, 3);
            Assert.Equal("Solve the first grid quickly to complete this task.", Shown(start, "DialogText"));
            Assert.Equal(Shown(start, "Timer"), Shown(later, "Timer"));
            Assert.False(Has(closed, "FUE(Clone)"), closed);
            Assert.NotEqual(Shown(start, "Timer"), Shown(closed, "Timer"));
            // Back on the map after the lost level the new-level hint closes on a tap; level 1's goals hint
            // (a completed-task event of its first grid) keeps the tiles from answering until its tap.
            Assert.Equal("A new level is open. Let's go on!", Shown(Screen(output, 4), "DialogText"));
            string goals = Screen(output, 5);
            Assert.Equal("These are the goals of the level. Complete them to win!", Shown(goals, "DialogText"));
            Assert.True(Has(goals, "x0y0z0") && Has(goals, "x1y0z0"), goals);
            Assert.False(Has(Screen(output, 6), "FUE(Clone)"), Screen(output, 6));
            Assert.All(new[] { 6, 10, 12 }, id => Assert.Equal("true", run.Saves.GetProperty("fuealreadyshow" + id).GetString()));

            // Each was shown once: the next start has none on the map nor at level 2's start.
            output = run.Play("wait 8; screen; " + level2 + "; wait 1");
            Assert.DoesNotContain("[exception]", output);
            Assert.False(Has(Screen(output, 0), "FUE(Clone)") || Has(Screen(output, 1), "FUE(Clone)"), output);
        }

        [Fact]
        public void LevelFoursThirdAndFifthRoundsShowTheRotateAndZoomHintsWithTheirArrowsForFiveSeconds()
        {
            using var run = new GameRun();
            run.Seed(LevelTests.Progress(3, "\"fuealreadyshow5\":\"true\",\"fuealreadyshow14\":\"true\","), 1);
            // Dealt with random.seed=1, round 1's window (with the related pair b35, b36) goes in these six matches;
            // rounds 2 to 4 are lines, whose free ends always match.
            string line = Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; wait 2; ";
            var output = run.Play("wait 8; click Marker(Clone)#4; wait 3; click levelInfoPlay; wait 5; "
                + Match("x0y0z0", "x3y0z0") + "; " + Match("x0y2z0", "x2y0z0") + "; " + Match("x0y3z0", "x3y3z0") + "; "
                + Match("x3y1z0", "x3y2z0") + "; " + Match("x0y1z0", "x1y3z0") + "; " + Match("x1y0z0", "x2y3z0") + "; wait 2; "
                + line + "screen; wait 5; screen; " + line + line + "screen; wait 5; " + Match("x0y0z0", "x1y0z0") + "; screen",
                "--set", "random.seed=1");

            Assert.DoesNotContain("[exception]", output);
            string rotate = Screen(output, 0), closed = Screen(output, 1), zoom = Screen(output, 2), after = Screen(output, 3);
            Assert.Equal("Swipe to turn the grid and see its other sides.", Shown(rotate, "DialogText"));
            Assert.Equal("arrow_rotate", Shown(rotate, "RotateArrow", "spriteName"));
            Assert.False(Has(closed, "FUE(Clone)") || Has(closed, "RotateArrow"), closed);
            Assert.Equal("Pinch to zoom the grid in and out.", Shown(zoom, "DialogText"));
            Assert.Equal(2, Regex.Matches(zoom, "^ *ZoomArrow\\d \\[spriteName=arrow_zoom\\]", RegexOptions.Multiline).Count);
            // Five seconds on, hint and arrows are gone and the tiles answer: a pair of round 5's tower goes.
            Assert.False(Has(after, "FUE(Clone)") || Has(after, "ZoomArrow1") || Has(after, "x0y0z0") || Has(after, "x1y0z0"), after);
        }

        [Fact]
        public void AGoalIconAsksForItsHintInRoundOneWhichATapCloses()
        {
            // Level 27's speed-match goal.
            using var run = new GameRun();
            run.Seed(LevelTests.Progress(26, "\"fuealreadyshow5\":\"true\","), 1);
            var output = run.Play("wait 8; click Marker(Clone)#27; wait 3; click levelInfoPlay; wait 5; screen; click FueController; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("This goal is a speed match: match pairs quickly one after another.", Shown(Screen(output, 0), "DialogText"));
            Assert.False(Has(Screen(output, 1), "FUE(Clone)"), Screen(output, 1));
        }

        [Fact]
        public void LevelOnesInfoAndTheCoinShopShowTheirHintsOnce()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"fuealreadyshow5\":\"true\"}", 1);
            const string both = "wait 8; click Marker(Clone)#1; wait 3; screen; click TapButton; wait 3; screen; "
                + "click levelInfoBack; wait 8; click OpenShopButton; wait 1; screen";
            var output = run.Play(both + "; click FueController; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("These are the tasks of the level. Tap Play to start.", Shown(Screen(output, 0), "DialogText"));
            Assert.False(Has(Screen(output, 1), "FUE(Clone)"), Screen(output, 1));
            Assert.Equal("Here you can buy coins.", Shown(Screen(output, 2), "DialogText"));
            Assert.False(Has(Screen(output, 3), "FUE(Clone)"), Screen(output, 3));
            Assert.All(new[] { 7, 8 }, id => Assert.Equal("true", run.Saves.GetProperty("fuealreadyshow" + id).GetString()));

            output = run.Play(both);
            Assert.DoesNotContain("[exception]", output);
            Assert.All(new[] { 0, 1, 2 }, n => Assert.False(Has(Screen(output, n), "FUE(Clone)"), Screen(output, n)));
        }

        [Fact]
        public void TheMapsHintOnAStartBeforeAnyLevelClosesOnATapAndIsSavedAsShown()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\"}", 1);
            var output = run.Play("wait 8; screen; click FueController; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("This is the map. Tap a level to play it.", Shown(Screen(output, 0), "DialogText"));
            Assert.False(Has(Screen(output, 1), "FUE(Clone)"), Screen(output, 1));
            Assert.Equal("true", run.Saves.GetProperty("fuealreadyshow5").GetString());
        }

        [Fact]
        public void TheCoinShopsHintClosedWithTheShopInALevelGivesThePauseBack()
        {
            using var run = new GameRun();
            run.Seed(LevelTests.Progress(10, "\"freeze_boostboostUnlockShow\":\"True\",").Replace("\"300\"", "\"100\""), 1);
            // The bomb (150 coins) is more than the 100 there are: the no-money window goes on to the coin shop.
            var output = run.Play("wait 8; click Marker(Clone)#11; wait 3; click levelInfoPlay; wait 2; click BoostsShopButton; wait 1; "
                + "click BoostItem(Clone)#6; wait 1; click ToShopButton; wait 1; screen; click CloseShopButton; wait 1; click Pause; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("Here you can buy coins.", Shown(Screen(output, 0), "DialogText"));
            Assert.True(Has(Screen(output, 1), "PausePanel"), Screen(output, 1));
        }

        [Fact]
        public void LevelFifteensHintGivesTheTilesBackOnEveryStart()
        {
            using var run = new GameRun();
            string saves = "{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"fuealreadyshow5\":\"true\",\"KEY_FOR_LAST_NEW_LEVEL\":\"15\"";
            for (int i = 1; i <= 14; i++) saves += ",\"Level " + i + ":completed:\":\"True\"";
            run.Seed(saves + "}", 1);
            // Dealt with random.seed=2, the free ends x0y0z0 and x5y0z0 of level 15's grid are alike.
            string level15 = "wait 8; click Marker(Clone)#15; wait 3; click levelInfoPlay; wait 5; screen; click TapButton; wait 3; "
                + Match("x0y0z0", "x5y0z0") + "; screen";

            foreach (int start in new[] { 1, 2 })
            {
                var output = run.Play(level15, "--set", "random.seed=2");
                Assert.DoesNotContain("[exception]", output);
                Assert.Equal("Well done! Keep going.", Shown(Screen(output, 0), "DialogText"));
                string matched = Screen(output, 1);
                Assert.False(Has(matched, "FUE(Clone)") || Has(matched, "x0y0z0") || Has(matched, "x5y0z0"), "start " + start + matched);
                Assert.Equal("true", run.Saves.GetProperty("fuealreadyshow19").GetString());
            }
        }
    }
}
