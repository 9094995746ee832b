// Stand-in for Unity's Resources and TextAsset (UnityEngine): text files from the Resources folder, host prefabs, art placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] artFolders = { "cubes/", "locedcubs/", "boostsicons/", "tilesmaterials/", "textures/", "icons/", "sprites/", "fx/", "atlas", "images/", "sounds/", "audio/", "music/", "materials/", "ui/", "fx" };
        static Dictionary<string, string> fileIndex;
        static string indexedFolder;
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            bool any = type == null || type == typeof(Object);
            if (any || type == typeof(TextAsset))
            {
                TextAsset text = LoadText(path);
                if (text != null) return text;
                if (!any) return null;
            }
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.LoadPrefab(path);
                if (prefab != null) return any || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
                if (!any) return null;
            }
            if (any)
            {
                string lower = path.ToLowerInvariant();
                bool art = false;
                foreach (string f in artFolders) art |= lower.StartsWith(f) || lower.Contains("/" + f);
                if (!art) return null;
                string kind = lower.Contains("mat") ? "Material" : lower.Contains("sound") || lower.Contains("audio") || lower.Contains("music") ? "AudioClip" : "Texture2D";
                type = typeof(Object).Assembly.GetType("UnityEngine." + kind);
                if (type == null) return null;
            }
            // For a requested type other than text or prefab (say Material), and for an untyped
            // path under an art-like folder, this returns a cached placeholder object instead of
            // null; Unity returns null when no such asset exists.
            return Placeholder(path, type);
        }

        // Unity's lookup ignores case; the index maps "path.ext" in lower case to the file.
        static string FindFile(string relative)
        {
            string file = Path.Combine(Engine.ResourcesFolder, relative);
            if (File.Exists(file)) return file;
            if (fileIndex == null || indexedFolder != Engine.ResourcesFolder)
            {
                indexedFolder = Engine.ResourcesFolder;
                fileIndex = new Dictionary<string, string>();
                if (Directory.Exists(indexedFolder))
                    foreach (string f in Directory.GetFiles(indexedFolder, "*", SearchOption.AllDirectories))
                        fileIndex[Path.GetRelativePath(indexedFolder, f).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            return fileIndex.TryGetValue(relative.ToLowerInvariant(), out file) ? file : null;
        }

        static TextAsset LoadText(string path)
        {
            foreach (string ext in textExtensions)
            {
                string file = FindFile(path + ext);
                if (file == null) continue;
                TextAsset t = new TextAsset(File.ReadAllBytes(file));
                t.name = Path.GetFileName(path);
                return t;
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                o = (Object)RuntimeHelpers.GetUninitializedObject(type);
                o.instanceId = Math.Abs(key.GetHashCode()) | 1 << 30;
            }
            int slash = path.LastIndexOf('/');
            o.name = slash < 0 ? path : path.Substring(slash + 1);
            placeholders[key] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }

        /// <summary>
        /// Only GameObject, TextAsset and plain Object requests find anything here; any other type
        /// gives an empty array, where Unity returns the matching assets in the folder.
        /// </summary>
        public static Object[] LoadAll(string path, Type type)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            List<Object> list = new List<Object>();
            string prefix = path.Length == 0 ? "" : path + "/";
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (string p in Engine.PrefabPaths)
                {
                    if (!p.StartsWith(prefix) && p != path) continue;
                    GameObject go = Engine.LoadPrefab(p);
                    if (go != null) list.Add(go);
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(Engine.ResourcesFolder, path);
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    {
                        if (Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) < 0) continue;
                        string rel = Path.GetRelativePath(Engine.ResourcesFolder, file).Replace('\\', '/');
                        list.Add(LoadText(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length)));
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns an operation that is already done and frees nothing, unlike Unity, which unloads
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }
}
