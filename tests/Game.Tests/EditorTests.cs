/*
 * Drives the game's editor scenes (gridsEditor, gridViewer) and two Android starts through GameRun
 * scripts of click, key, wait and screen commands, then checks what they leave behind: the grid
 * and level files in the run's Desktop and Documents folders, the screen dumps in the output, and
 * the saves. Type builds the key presses for a text field, and Folder creates the folders the
 * scenes read and write. The first test also starts the game in level-editor mode on the files the
 * editor wrote. The last test checks that analytics totals in the saves carry over from one launch
 * to the next.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
    public class EditorTests
    {
        // Clicks an IMGUI text field and types into it ('\b' is Backspace).
        static string Type(string field, string text)
        {
            // Digits become "Alpha" plus the digit, '\b' becomes Backspace, and any other
            // character is upper-cased; "\b25" gives Backspace, Alpha2, Alpha5.
            var keys = text.Select(c => c == '\b' ? "Backspace" : char.IsDigit(c) ? "Alpha" + c : char.ToUpper(c).ToString());
            // Each key is its own command; Type("TextField4", "\b25") returns "click TextField4;
            // key Backspace; key Alpha2; key Alpha5; wait 0.1; ".
            return "click " + field + "; " + string.Concat(keys.Select(k => "key " + k + "; ")) + "wait 0.1; ";
        }

        /// <summary>
        /// CreateDirectory also returns an existing folder, so a second call for the same name
        /// reuses it.
        /// </summary>
        static string Folder(GameRun run, string name) => Directory.CreateDirectory(Path.Combine(run.DataFolder, name)).FullName;

        [Fact]
        public void LevelEditorSavesAGridAndLevelDataThatLoadBackAndThatTheGameReadsInEditorMode()
        {
            using var run = new GameRun();
            // Both folders exist before the run: the grids file is read back from Desktop and the
            // level data from Documents.
            string desktop = Folder(run, "Desktop"), documents = Folder(run, "Documents");

            // The first start (no grids file): add the tiles at (0,0,0) and (0,0,1) by clicking their cells, save them
            // as "mine"; set level 1's steps (TextField4) to 25 and save; then clear the editor and load both back.
            var output = run.Play("wait 0.5; " +
                "click AxisCube(Clone); wait 0.1; click emptyCell(Clone); wait 0.1; click emptyCell(Clone)#2; wait 0.1; " +
                Type("TextField1", "\b\b\b\b\b\b\b\bmine") + "click Save grid; wait 0.1; " +
                Type("TextField4", "\b\b25") + "click SaveData; wait 0.1; " +
                "click Clear All; wait 0.5; " + Type("TextField2", "mine") + "click Load Grid; wait 0.1; screen",
                "--scene", "gridsEditor");

            // Single throws if "mine" was saved zero times or more than once, so the test also
            // fails on a duplicate save.
            var grids = JsonDocument.Parse(File.ReadAllText(Path.Combine(desktop, "mahjongGrids.txt"))).RootElement.GetProperty("grids");
            var mine = grids.EnumerateArray().Single(g => g.GetProperty("name").GetString() == "mine").GetProperty("data");
            Assert.Equal(2, mine.GetArrayLength());
            // Of the two tiles placed, (0,0,0) has a coordinate sum of 0 and (0,0,1) a sum of 1,
            // so this picks out the first cell's tile.
            Assert.Contains(mine.EnumerateArray(), t => t.GetProperty("x").GetInt32() + t.GetProperty("y").GetInt32() + t.GetProperty("z").GetInt32() == 0);
            var level1 = JsonDocument.Parse(File.ReadAllText(Path.Combine(documents, "leveldata.txt"))).RootElement
                .GetProperty("levels").EnumerateArray().Single(l => l.GetProperty("markerId").GetInt32() == 1);
            Assert.Equal(25, level1.GetProperty("steps").GetInt32());
            // Only the output after the last gridsEditor load is checked, so the tile count and
            // steps come from the data loaded back in and not from earlier output.
            string reloaded = output.Substring(output.LastIndexOf("[scene] loading gridsEditor"));
            Assert.Contains("Label [text=tiles: 2]", reloaded);
            Assert.Contains("TextField4 [text=25]", reloaded);

            // The game in level-editor mode reads its data from the documents folder.
            File.Copy(Path.Combine(desktop, "mahjongGrids.txt"), Path.Combine(documents, "mahjongGrids.txt"));
            // The coins value here, 4321, is what the game is expected to store as userMoney.
            File.WriteAllText(Path.Combine(documents, "params.txt"), "{\"params\":{\"userData\":{\"lives\":5,\"coins\":4321}}}");
            File.WriteAllText(Path.Combine(documents, "boosts.txt"), "{}");
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\"}", 1);
            // Without the --scene option this run starts the game itself.
            output = run.Play("wait 8", "--set", "levelEditorMode=true");
            Assert.Contains("[scene] loading MainMap", output);
            Assert.Equal("4321", run.Saves.GetProperty("userMoney").GetString());
        }

        [Fact]
        public void LevelEditorLoadsAndSavesEachTilesTypeAndLock()
        {
            using var run = new GameRun();
            string grids = Path.Combine(Folder(run, "Desktop"), "mahjongGrids.txt");
            File.WriteAllText(grids, "{\"grids\":[{\"name\":\"kept\",\"data\":[{\"x\":0,\"y\":0,\"z\":0,\"type\":3,\"isLock\":1},"
                + "{\"x\":1,\"y\":0,\"z\":0,\"type\":5,\"isLock\":0}]}]}");

            // A tile placed, then a name that isn't saved: the editor is cleared and counts no tiles.
            var output = run.Play("wait 0.5; click AxisCube(Clone); wait 0.1; click emptyCell(Clone); wait 0.1; "
                + Type("TextField2", "kep") + "click Load Grid; wait 0.1; screen; " + Type("TextField2", "t") + "click Load Grid; wait 0.1; screen; "
                + Type("TextField1", "\b\b\b\b\b\b\b\bcopy") + "click Save grid; wait 0.1", "--scene", "gridsEditor");

            // Element 1 is the output after the first screen command, taken after loading "kep", a
            // name the file doesn't hold.
            Assert.Contains("Label [text=tiles: 0]", output.Split("> screen")[1]);
            // Type 3 locked shows the locked texture 4, type 5 the tile b6.
            Assert.Contains("cubeInEditor(Clone) [texture=4]", output);
            Assert.Contains("cubeInEditor(Clone) [texture=b6]", output);
            var saved = JsonDocument.Parse(File.ReadAllText(grids)).RootElement.GetProperty("grids");
            Assert.Equal(2, saved.GetArrayLength());
            // Both "kept" and "copy" must list type 3 locked, then type 5 unlocked, in that order.
            Assert.All(saved.EnumerateArray(), g => Assert.Equal("3 1 5 0", string.Join(" ", g.GetProperty("data").EnumerateArray()
                .Select(t => t.GetProperty("type").GetInt32() + " " + t.GetProperty("isLock").GetInt32()))));
        }

        [Fact]
        public void GridViewerShowsTheDocumentsGridsAndTheShapeTheLabelsName()
        {
            using var run = new GameRun();
            File.WriteAllText(Path.Combine(Folder(run, "Documents"), "mahjongGrids.txt"), "{\"grids\":[" +
                "{\"name\":\"pair\",\"data\":[{\"x\":0,\"y\":0,\"z\":0},{\"x\":1,\"y\":0,\"z\":0}]}," +
                "{\"name\":\"square\",\"data\":[{\"x\":0,\"y\":0,\"z\":0},{\"x\":1,\"y\":0,\"z\":0},{\"x\":0,\"y\":1,\"z\":0},{\"x\":1,\"y\":1,\"z\":0}]}]}");

            // arrowRight moves from the first grid to the second; the generator then builds a line
            // along Y of size 4, named line_orientY_dim-4, whose last tile is x0y3z0.
            var output = run.Play("wait 0.5; screen; click arrowRight; wait 0.1; screen; click Generator; wait 0.1; " +
                "click Shape line; click Orient Y; click Dim 4; click Build; wait 0.1; screen", "--scene", "gridViewer");

            // Element 0 is the output before any screen command, so elements 1 to 3 match the
            // three screens in order.
            var screens = output.Split("> screen");
            Assert.Contains("LabelGridName [text=pair]", screens[1]);
            Assert.Contains("Label [text=tiles:2]", screens[1]);
            Assert.Contains("LabelGridName [text=square]", screens[2]);
            Assert.Contains("x1y1z0", screens[2]);
            Assert.Contains("LabelGridName [text=line_orientY_dim-4]", screens[3]);
            Assert.Contains("x0y3z0", screens[3]);
        }

        [Fact]
        public void AnalyticsTotalsStayInTheSavesAcrossRestartsAndEventsReachTheStandIns()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"Level 1:completed:\":\"True\",\"Level 1:stars:\":\"2\"," +
                "\"Total Amount of Coins Spent\":\"40\",\"Total Sessions Played\":\"6\"}", 1);

            // The seed has level 1 completed and 6 sessions played; this launch reports the first
            // completion as Level=2 and raises the session count to 7.
            var first = run.Play("wait 8", "--platform", "Android");
            Assert.Contains("[HasOffers] registration google_play", first);
            Assert.Contains("[Fuse] RegisterLevel 1", first);
            Assert.Contains("[Flurry] First Time Level Complete {Level=2}", first);
            Assert.Contains("Total Amount of Coins Spent=40", first);
            Assert.Equal("7", run.Saves.GetProperty("Total Sessions Played").GetString());

            // On the second launch the first-time event isn't sent again, sessions go from 7 to 8,
            // and the coin total stays at 40 since nothing was spent.
            var second = run.Play("wait 8", "--platform", "Android");
            Assert.DoesNotContain("First Time Level Complete", second);
            Assert.Equal("8", run.Saves.GetProperty("Total Sessions Played").GetString());
            Assert.Equal("40", run.Saves.GetProperty("Total Amount of Coins Spent").GetString());
            Assert.True(run.Saves.TryGetProperty("KEY_FOR_FIRST_START_DATE123", out _));
        }
    }
}
