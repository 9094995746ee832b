/*
 * Each test seeds saves with Seed, runs a semicolon-separated command script with Play, then
 * checks the printed scene dumps and the saves left behind. A run with no saves goes to the comic
 * instead of the map, and the comic's Next button swaps its page. Seeded saves draw all 52 map
 * markers with their done, open or locked state and stars, along with the coin, star and lives
 * counters. The bird pays five coins on its seventh tap and is then gone. Markers splits the last
 * dump into one entry per marker by indentation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class MapTests
    {
        [Fact]
        public void FreshStartShowsTheComicWhoseNextButtonTurnsThePages()
        {
            using var run = new GameRun();

            // No Seed call here, so the game starts as a first launch.
            var output = run.Play("wait 8; screen; click ComixNextButton; wait 2; screen");

            Assert.Contains("[scene] loading Comix", output);
            Assert.DoesNotContain("[scene] loading MainMap", output);
            Assert.DoesNotContain("[exception]", output);
            // Output before the click's echo belongs to the first page and output after it to the
            // second, so each page's sprites are checked on their own side.
            int click = output.IndexOf("> click ComixNextButton");
            Assert.Contains("Page1 [spriteName=comix_1]", output.Substring(0, click));
            Assert.DoesNotContain("TextBack2", output.Substring(0, click));
            Assert.DoesNotContain("Page1", output.Substring(click));
            Assert.Contains("TextBack2 [spriteName=comix_text_2]", output.Substring(click));
        }

        [Fact]
        public void SavesShowTheMapWithEachLevelsStateAndTheCoinsStarsAndLives()
        {
            using var run = new GameRun();
            // The saved date is now, so no time away is counted and the timer starts at its saved
            // 600 s.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"777\",\"userStars\":\"6\"," +
                "\"lives\":\"3\",\"second\":\"True\",\"needTimer\":\"True\",\"isonline\":\"True\",\"livesforrecreate\":\"2\"," +
                "\"timer\":\"600\",\"date\":\"" + now + "\"," +
                "\"Level 1:completed:\":\"True\",\"Level 1:stars:\":\"3\",\"Level 2:completed:\":\"True\",\"Level 2:stars:\":\"2\"," +
                "\"Level 3:completed:\":\"True\",\"Level 3:stars:\":\"1\"}", 1);

            var output = run.Play("wait 8; screen");

            Assert.Contains("[scene] loading MainMap", output);
            Assert.DoesNotContain("[exception]", output);
            var markers = Markers(output);
            // One marker per level, from level 1 to level 52.
            Assert.Equal(52, markers.Count);
            string[] stars = { "star_3", "star_2", "star_1" };
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains("Marker_level_done", markers[i]);
                Assert.Contains("Number [text=" + (i + 1) + "]", markers[i]);
                Assert.Contains("Stars [spriteName=" + stars[i] + "]", markers[i]);
                Assert.DoesNotContain("Totem", markers[i]);
            }
            // The next level is open (its totem shows), the rest are locked; neither has stars.
            Assert.Contains("Number [text=4]", markers[3]);
            Assert.Contains("Totem", markers[3]);
            Assert.DoesNotContain("Stars [", markers[3]);
            // Skip(4) leaves levels 5 to 52, which all come after the one open level.
            Assert.All(markers.Skip(4), m => Assert.Contains("Marker_level_inactive", m));
            Assert.All(markers.Skip(4), m => Assert.DoesNotContain("Stars [", m));
            Assert.Contains("Number [text=52]", markers[51]);
            Assert.Contains("CoinsCounter [text=777]", output);
            Assert.Contains("StarsCounter [text=6]", output);
            // 600 s plus two lives of 1800 s to refill, saved just now: 3 lives, the next one in under 10 minutes.
            Assert.Contains("LivesCounter [text=3]", output);
            Assert.Contains("LivesTimer [text=09:", output);
        }

        [Fact]
        public void TheBirdGivesFiveCoinsOnItsSeventhTapAndGoes()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"300\"}", 1);

            // Six taps followed by a screen show 300 coins and the bird still there; the seventh
            // tap then gives 305 and the bird is gone.
            var output = run.Play("wait 8; " + string.Concat(Enumerable.Repeat("click Bird; ", 6)) + "wait 1; screen; click Bird; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("300", Shown(Screen(output, 0), "CoinsCounter"));
            Assert.True(Has(Screen(output, 0), "Bird"));
            Assert.Equal("305", Shown(Screen(output, 1), "CoinsCounter"));
            Assert.False(Has(Screen(output, 1), "Bird"));
            Assert.Equal("305", run.Saves.GetProperty("userMoney").GetString());
        }

        // Each map marker of the last screen with the lines of its children.
        static List<string> Markers(string output)
        {
            var markers = new List<string>();
            // Only the dump after the last "> screen" echo is parsed.
            string[] lines = output.Substring(output.LastIndexOf("> screen")).Split('\n');
            // -1 means the current line is not inside a marker; otherwise this holds the marker
            // line's indentation.
            int depth = -1;
            foreach (string line in lines)
            {
                int indent = line.Length - line.TrimStart().Length;
                if (line.TrimStart().StartsWith("Marker(Clone)"))
                {
                    markers.Add(line.Trim());
                    depth = indent;
                }
                else if (depth >= 0 && indent > depth)
                {
                    markers[^1] += " | " + line.Trim();
                }
                else
                {
                    // A shallower or equal line that is not a marker closes the marker. For
                    // example, a marker at indent 4 takes a child at indent 6, and a line at
                    // indent 4 ends it.
                    depth = -1;
                }
            }
            return markers;
        }
    }
}
