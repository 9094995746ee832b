// Shared by the SDK stand-ins (Facebook, Play Games, Social, IAP, Fuse, Offers, Game Center, notifications):
// a runner that delivers their callbacks on a later frame, and the JSON files they keep in Engine.DataFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace SdkStandIns
{
    internal sealed class SdkRunner : MonoBehaviour
    {
        private static SdkRunner _instance;
        private static readonly List<KeyValuePair<int, Action>> Pending = new List<KeyValuePair<int, Action>>();

        // Runs the action at least `frames` frames after the current one, as an SDK answers asynchronously.
        public static void Later(Action action, int frames = 1)
        {
            if (_instance == null)
            {
                var go = new GameObject("SdkCallbacks");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SdkRunner>();
            }
            Pending.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
        }

        private void Update()
        {
            int now = Time.frameCount;
            var due = Pending.FindAll(p => p.Key <= now);
            Pending.RemoveAll(p => p.Key <= now);
            foreach (var p in due)
            {
                p.Value();
            }
        }
    }

    internal static class SdkStore
    {
        private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

        private static string PathOf(string file)
        {
            string folder = string.IsNullOrEmpty(Engine.DataFolder) ? "." : Engine.DataFolder;
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, file);
        }

        public static JsonObject Load(string file)
        {
            string path = PathOf(file);
            if (!File.Exists(path))
            {
                return new JsonObject();
            }
            return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject();
        }

        public static void Save(string file, JsonObject root)
        {
            File.WriteAllText(PathOf(file), root.ToJsonString(Indented));
        }

        // The object under root[key], created when missing.
        public static JsonObject Child(JsonObject root, string key)
        {
            if (root[key] is JsonObject child)
            {
                return child;
            }
            child = new JsonObject();
            root[key] = child;
            return child;
        }

        public static JsonArray List(JsonObject root, string key)
        {
            if (root[key] is JsonArray list)
            {
                return list;
            }
            list = new JsonArray();
            root[key] = list;
            return list;
        }

        // Appends one record to the list `key` of the file.
        public static void Append(string file, string key, JsonObject record)
        {
            var root = Load(file);
            record["time"] = DateTime.UtcNow.ToString("o");
            List(root, key).Add(record);
            Save(file, root);
        }

        public static JsonArray Strings(IEnumerable<string> items)
        {
            var list = new JsonArray();
            if (items != null)
            {
                foreach (var s in items)
                {
                    list.Add(s);
                }
            }
            return list;
        }
    }
}
