using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace Game.Tests
{
    /// <summary>
    /// Runs the host (the game started from its first scene) as a child process on a data folder of
    /// its own, feeding it commands as a player would, and reads back its output and saves.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        public string Output = "";

        public GameRun()
        {
            Directory.CreateDirectory(DataFolder);
        }

        static string HostDll()
        {
            // Built with --artifacts-path: bin/Game.Tests/<config>/ beside bin/Host/<config>/.
            var here = new DirectoryInfo(AppContext.BaseDirectory);
            var artifacts = Path.Combine(here.Parent.Parent.FullName, "Host", here.Name, "Host.dll");
            if (File.Exists(artifacts))
            {
                return artifacts;
            }
            var dir = here;
            while (!File.Exists(Path.Combine(dir.FullName, "host", "Host.csproj")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "host", "bin", here.Parent.Name, "net10.0", "Host.dll");
        }

        /// <summary>Starts the game, sends the commands (one a line) and waits for it to quit.</summary>
        public string Play(string commands, params string[] options)
        {
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = DataFolder
            };
            info.ArgumentList.Add(HostDll());
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(DataFolder);
            foreach (var option in options)
            {
                info.ArgumentList.Add(option);
            }
            info.Environment["HOME"] = DataFolder;
            using var process = Process.Start(info);
            var stderr = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            Output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Output += stderr.Result;
            return Output;
        }

        /// <summary>PlayerPrefs as the game left them in the data folder.</summary>
        public JsonElement Prefs => JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder, "playerprefs.json"))).RootElement;

        /// <summary>The saves SavesManager wrote to PlayerPrefs (key AllSavesTitle).</summary>
        public JsonElement Saves => JsonDocument.Parse(Prefs.GetProperty("strings").GetProperty("AllSavesTitle").GetString()).RootElement;

        /// <summary>Lays down PlayerPrefs before the start: the saves blob plus direct keys.</summary>
        public void Seed(string savesJson, int zeroFueLevelIsCompleted)
        {
            var prefs = new
            {
                ints = new { ZeroFueLevelIsCompleted = zeroFueLevelIsCompleted },
                floats = new { },
                strings = new { AllSavesTitle = savesJson }
            };
            File.WriteAllText(Path.Combine(DataFolder, "playerprefs.json"), JsonSerializer.Serialize(prefs));
        }

        public void Dispose()
        {
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
