// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in playerprefs.json in Engine.DataFolder, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Engine.DataFolder, "playerprefs.json"); } }

        static Store Data
        {
            get
            {
                if (store != null && loadedFrom == FilePath) return store;
                loadedFrom = FilePath;
                store = new Store();
                try
                {
                    if (File.Exists(loadedFrom)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom), options) ?? new Store();
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: cannot read " + loadedFrom + ": " + e.Message);
                }
                return store;
            }
        }

        public static void Save()
        {
            Store s = Data;
            Directory.CreateDirectory(Engine.DataFolder);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, options));
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        /// <summary>
        /// Each setter removes the key from all three tables and writes the file at once, whereas
        /// Unity keeps changes in memory until Save or application quit.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; Save(); }
    }
}
