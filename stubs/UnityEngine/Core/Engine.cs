// Hosting API of the Unity stand-in (not Unity's own): the frame loop, scene registry and loading, and what hosts and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> SceneBuilder;
        public static Func<string, GameObject> PrefabProvider;
        public static IEnumerable<string> PrefabPaths = new string[0];
        public static List<string> SceneNames = new List<string>();
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string DataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data");
        public static Dictionary<string, string> Settings = new Dictionary<string, string>();
        public static TextWriter Log = Console.Out;
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool buildingAsset;
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        static bool inFrame;
        static RuntimePlatform? platform;

        public static string Setting(string key, string fallback)
        {
            return Settings.TryGetValue(key, out string v) ? v : fallback;
        }

        /// <summary>
        /// Taken from the "platform" setting, matched case-insensitively, with WindowsPlayer when
        /// it is absent or unparsed, and cached after the first read; Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform Platform
        {
            get
            {
                if (platform == null)
                {
                    platform = RuntimePlatform.WindowsPlayer;
                    if (Enum.TryParse(Setting("platform", "WindowsPlayer"), true, out RuntimePlatform p)) platform = p;
                }
                return platform.Value;
            }
            set { platform = value; }
        }

        public static string CurrentScene { get; internal set; } = "";

        public static IEnumerable<GameObject> ActiveObjects
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy) yield return go;
            }
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.tr.parentT == null && !go.destroyed) yield return go;
            }
        }

        internal static List<GameObject> SceneObjects() { return objects; }

        internal static void AddToScene(GameObject go)
        {
            if (go.inScene) return;
            go.inScene = true;
            objects.Add(go);
        }

        internal static void AddTreeToScene(GameObject go)
        {
            AddToScene(go);
            foreach (Transform c in go.tr.children) AddTreeToScene(c.owner);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // A Resources prefab asset: built once by the host's PrefabProvider, kept out of the scene.
        public static GameObject LoadPrefab(string path)
        {
            if (prefabCache.TryGetValue(path, out GameObject cached) && cached != null) return cached;
            if (PrefabProvider == null) return null;
            bool was = buildingAsset;
            buildingAsset = true;
            Lifecycle.suspend++;
            GameObject go;
            try
            {
                go = PrefabProvider(path);
            }
            finally
            {
                Lifecycle.suspend--;
                buildingAsset = was;
            }
            if (go != null) prefabCache[path] = go;
            return go;
        }

        // ---- frame loop ----

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(FrameTime);
                Input.BeginFrame();
                // FixedUpdate runs exactly once per Step, before Update, whereas Unity runs it on
                // a fixed timestep that can give zero or several calls in one frame.
                ForEachEnabled(mb => Messages.Send(mb, "FixedUpdate", null, false), false);
                ForEachEnabled(mb => Messages.Send(mb, "Update", null, false), true);
                Scheduler.RunInvokes();
                Scheduler.RunCoroutines(false);
                ForEachEnabled(mb => Messages.Send(mb, "LateUpdate", null, false), false);
                GUI.BeginPass();
                ForEachEnabled(mb => Messages.Send(mb, "OnGUI", null, false), false);
                GUI.EndPass();
                Scheduler.RunCoroutines(true);
                Input.EndFrame();
                RunDestroyQueue();
            }
            finally
            {
                inFrame = false;
            }
            RunPendingLoads();
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static void ForEachEnabled(Action<MonoBehaviour> action, bool runStart)
        {
            // A behaviour enabled during the pass waits for the next one, as in Unity.
            foreach (MonoBehaviour mb in behaviours.FindAll(b => b.enableCalled))
            {
                if (mb.destroyed || !mb.enableCalled) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null, true);
                    if (mb.destroyed || !mb.enableCalled) continue;
                }
                action(mb);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void RunDestroyQueue()
        {
            foreach (var item in destroyQueue.ToArray())
            {
                if (item.due > Time.time) continue;
                destroyQueue.Remove(item);
                DestroyNow(item.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Lifecycle.Deactivate(go);
                DestroyTree(go);
                if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                Lifecycle.DestroyComponent(c);
                c.owner?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Lifecycle.DestroyComponent(c);
            foreach (Transform child in go.tr.children.ToArray()) DestroyTree(child.owner);
            go.destroyed = true;
            if (go.inScene) objects.Remove(go);
        }

        // ---- scenes ----

        public static AsyncOperation LoadScene(string name)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add((name, op));
            // Outside a frame the load runs at once and the returned operation is already done;
            // Unity finishes a scene load in a later frame.
            if (!inFrame) RunPendingLoads();
            return op;
        }

        public static AsyncOperation LoadScene(int index)
        {
            if (index < 0 || index >= SceneNames.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
                return new AsyncOperation { done = true };
            }
            return LoadScene(SceneNames[index]);
        }

        // Loads requested during a frame or a load happen when it ends, one after the other.
        static void RunPendingLoads()
        {
            inFrame = true;
            try
            {
                while (pendingLoads.Count > 0)
                {
                    var (name, op) = pendingLoads[0];
                    pendingLoads.RemoveAt(0);
                    DoLoadScene(name);
                    op.done = true;
                }
            }
            finally
            {
                inFrame = false;
            }
        }

        static void DoLoadScene(string name)
        {
            // With SceneNames empty any name is accepted and handed to SceneBuilder; Unity refuses
            // every scene missing from the build settings.
            if (SceneNames.Count > 0 && !SceneNames.Contains(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Log.WriteLine("[scene] loading " + name);
            foreach (GameObject root in RootObjects)
                if (!root.keepOnLoad) DestroyNow(root);
            CurrentScene = name;
            Lifecycle.suspend++;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Lifecycle.suspend--;
            }
            foreach (GameObject root in RootObjects) Lifecycle.Activate(root);
        }

        // ---- input ----

        public static void Click(GameObject go)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, "OnPress", true, false);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, "OnClick", null, false);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, "OnPress", false, false);
            if (go != null && go.GetComponent<Collider>() != null) Input.QueueClick(go);
        }

        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed) Messages.Send(mb, "OnApplicationQuit", null, false);
            QuitRequested = true;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed) Messages.Send(mb, "OnApplicationPause", paused, false);
        }

        // ---- serialized-field autofill ----

        public static void FillSerializedFields(GameObject root)
        {
            if (root == null) return;
            Assembly stubs = typeof(Engine).Assembly;
            Transform[] children = root.tr.children.ToArray();
            foreach (Component c in root.components.ToArray())
            {
                if (c.GetType().Assembly == stubs) continue;
                for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
                        Type ft = f.FieldType;
                        bool fill = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == stubs && !ft.IsAbstract);
                        if (!fill || f.GetValue(c) as Object != null) continue;
                        GameObject child = new GameObject(f.Name);
                        child.transform.SetParent(root.transform, false);
                        object value = child;
                        if (ft == typeof(Transform)) value = child.transform;
                        else if (ft != typeof(GameObject)) value = child.AddComponent(ft);
                        f.SetValue(c, value);
                    }
                }
            }
            foreach (Transform child in children) FillSerializedFields(child.owner);
        }
    }
}
