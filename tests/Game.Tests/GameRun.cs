using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;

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
        /// <summary>The culture the host runs under (a locale name such as "de_DE.UTF-8"), or null for the inherited one.</summary>
        public string Culture;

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
            if (Culture != null)
            {
                info.Environment["LC_ALL"] = info.Environment["LANG"] = Culture;
                info.Environment.Remove("DOTNET_SYSTEM_GLOBALIZATION_INVARIANT");
            }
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

        /// <summary>Two tiles clicked one after the other.</summary>
        public static string Match(string first, string second) => "click " + first + "; wait 0.1; click " + second + "; wait 0.5";

        /// <summary>The n-th screen (from 0) of a run's output, with what the run logged after it.</summary>
        public static string Screen(string output, int n) => output.Split("> screen")[n + 1];

        /// <summary>What an object of a screen shows: "Steps [text=3]" gives "3" for ("Steps", "text").</summary>
        public static string Shown(string screen, string name, string member = "text")
        {
            Match m = Regex.Match(screen, "^ *" + Regex.Escape(name) + " .*?\\[" + member + "=([^\\]]*)\\]", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>Whether a screen shows an object of that name.</summary>
        public static bool Has(string screen, string name) => Regex.IsMatch(screen, "^ *" + Regex.Escape(name) + "( |$)", RegexOptions.Multiline);

        public void Dispose()
        {
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
