// The host: plays Unity's part for the game (see DESIGN.md "The host").
// Usage: dotnet run --project host -- [--platform NAME] [--data DIR] [--set key=value]... [--scene NAME]
//   --platform  a RuntimePlatform name (default WindowsPlayer); Android / IPhonePlayer run the device paths.
//   --data      the data folder (PlayerPrefs, saves); default $HOME/.game-data.
//   --set       a setting for the stand-ins (Engine.Settings), repeatable; server.url defaults to the in-process
//               game-server stand-in (stubs/GameServer, store server.json in the data folder).
//   --scene     the scene to start at (default the first, "Start"), e.g. gridsEditor.
// Commands on stdin, one a line: wait SECONDS | click NAME | key KEYCODE | screen | pause [off] | quit (EOF = quit).
// click NAME#N clicks the N-th active object of that name (e.g. the map's markers, all "Marker(Clone)").
// The log (Debug.Log and the host's lines) goes to stdout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string home = Environment.GetEnvironmentVariable("HOME") ?? Directory.GetCurrentDirectory();
            Engine.DataFolder = Path.Combine(home, ".game-data");
            string scene = Scenes.Order[0];
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i])
                {
                    case "--platform":
                        if (!Enum.TryParse(value, out RuntimePlatform platform))
                        {
                            Console.Error.WriteLine("unknown platform " + value);
                            return 2;
                        }
                        Engine.Settings["platform"] = platform.ToString();
                        i++;
                        break;
                    case "--data": Engine.DataFolder = Path.GetFullPath(value); i++; break;
                    case "--scene": scene = value; i++; break;
                    case "--set":
                        int eq = value.IndexOf('=');
                        if (eq > 0) Engine.Settings[value.Substring(0, eq)] = value.Substring(eq + 1);
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            Directory.CreateDirectory(Engine.DataFolder);
            Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            Engine.SceneNames = new List<string>(Scenes.Order);
            Engine.SceneBuilder = Scenes.Build;
            Engine.PrefabProvider = Prefabs.Build;
            Engine.PrefabPaths = Prefabs.Table.Keys;
            SdkStandIns.GameServer.Start();
            Engine.LoadScene(scene);

            string line;
            while (!Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                try
                {
                    Command(line.Trim());
                }
                catch (Exception e)
                {
                    Engine.Log.WriteLine("[host] " + e);
                }
            }
            if (!Engine.QuitRequested) Engine.Quit();
            Engine.Log.Flush();
            return 0;
        }

        static void Command(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            Engine.Log.WriteLine("> " + line);
            switch (cmd)
            {
                case "wait":
                    Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    GameObject go = Find(arg);
                    if (go == null) Engine.Log.WriteLine("[host] no active object named " + arg);
                    else Engine.Click(go);
                    break;
                case "key":
                    if (Enum.TryParse(arg, true, out KeyCode key)) Engine.PressKey(key);
                    else Engine.Log.WriteLine("[host] unknown key " + arg);
                    break;
                case "screen":
                    foreach (GameObject root in Engine.RootObjects) Print(root, 0);
                    break;
                case "pause":
                    Engine.Pause(arg != "off");
                    break;
                case "quit":
                    Engine.Quit();
                    break;
                default:
                    Engine.Log.WriteLine("[host] unknown command " + cmd);
                    break;
            }
        }

        static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int n)) return GameObject.Find(name);
            foreach (GameObject go in Engine.ActiveObjects)
                if (go.name == name.Substring(0, hash) && --n == 0) return go;
            return null;
        }

        static readonly string[] shown = { "text", "spriteName", "mainTexture", "material" };

        // One line per active object: its name and what a player would see of its components.
        static void Print(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                foreach (string member in shown)
                {
                    object v = Read(c, member);
                    if (v is UnityEngine.Object o && member == "material") v = Read(o, "mainTexture");
                    string s = v is UnityEngine.Object obj ? (obj ? obj.name : null) : v as string;
                    if (!string.IsNullOrEmpty(s)) sb.Append(" [").Append(member == "material" ? "texture" : member).Append('=').Append(s.Replace("\n", "\\n")).Append(']');
                }
            }
            Engine.Log.WriteLine(sb.ToString());
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
        }

        static readonly Dictionary<(Type, string), MemberInfo> members = new Dictionary<(Type, string), MemberInfo>();

        static object Read(object target, string name)
        {
            Type t = target.GetType();
            if (!members.TryGetValue((t, name), out MemberInfo m))
            {
                m = (MemberInfo)t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? t.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                members[(t, name)] = m;
            }
            try
            {
                if (m is PropertyInfo p && p.GetIndexParameters().Length == 0) return p.GetValue(target);
                if (m is FieldInfo f) return f.GetValue(target);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
