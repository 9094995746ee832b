using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsSavesThenConfigurationAndKeepsTheSavesItFound()
        {
            using var run = new GameRun();
            run.Seed("{\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"777\"}", 1);

            var output = run.Play("wait 6");

            int saves = output.IndexOf("[scene] loading loadSaves");
            int data = output.IndexOf("[scene] loading preloadDataFromArena");
            Assert.True(saves >= 0 && data > saves, output);
            // SavesManager loaded the blob from PlayerPrefs: the game's own saves on quit keep it.
            Assert.Equal("777", run.Saves.GetProperty("userMoney").GetString());
            Assert.True(run.Saves.TryGetProperty("lives", out _), output);
        }
    }
}
