// The host's object specs: the entries of the scene and prefab tables, and how they are built into GameObjects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Host
{
    // An object of a scene or prefab: name, components (type names), children, field values.
    public sealed class Obj
    {
        public string Name;
        public bool Active = true;
        public string[] Components;
        public List<Obj> Children = new List<Obj>();
        public List<(string component, string field, object value)> Fields = new List<(string, string, object)>();

        public Obj(string name, params string[] components)
        {
            Name = name;
            Components = components;
        }

        public Obj Inactive() { Active = false; return this; }
        public Obj Kids(params Obj[] children) { Children.AddRange(children); return this; }

        // Sets a field or property of a component. A string value "prefab:PATH" is the Resources prefab,
        // "find:NAME" the object of that name built with the same scene or prefab (or its component
        // of the field's type; "find:A,B" fills an array or list), "call:NAME.Method" an NGUI onClick
        // list calling that public method of a component of NAME; null leaves a field empty (not filled with a child);
        // "setting:KEY" the stand-ins' setting KEY (--set KEY=VALUE; unset leaves the field as it is);
        // other values are converted to the member's type.
        public Obj Set(string component, string field, object value) { Fields.Add((component, field, value)); return this; }
    }

    public static class Builder
    {
        static readonly Dictionary<string, Type> byFullName = new Dictionary<string, Type>();
        static readonly Dictionary<string, Type> byName = new Dictionary<string, Type>();
        static readonly HashSet<string> reported = new HashSet<string>();

        public static Type Resolve(string name)
        {
            if (byFullName.Count == 0)
            {
                foreach (Assembly a in new[] { Assembly.Load("Stubs"), Assembly.Load("Game") })
                {
                    Type[] all;
                    try
                    {
                        all = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = Array.FindAll(e.Types, t => t != null);
                    }
                    foreach (Type t in all)
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                        byFullName[t.FullName] = t;
                        byName[t.Name] = t;
                    }
                }
            }
            if (byFullName.TryGetValue(name, out Type found)) return found;
            return byName.TryGetValue(name, out found) ? found : null;
        }

        // Builds the objects (no Awake yet: the engine wakes a scene once it is built), applies the
        // table's field values, then fills the other serialized fields the inspector would have linked.
        public static List<GameObject> Build(IEnumerable<Obj> specs)
        {
            var built = new List<(Obj, GameObject)>();
            var roots = new List<GameObject>();
            foreach (Obj spec in specs) roots.Add(Make(spec, null, built));
            foreach (var (spec, go) in built)
                foreach (var (component, field, value) in spec.Fields) Apply(go, component, field, value, built);
            foreach (GameObject root in roots) Engine.FillSerializedFields(root);
            // A field the table sets to null stays empty (state the code sets at run time): the fill's child goes again.
            foreach (var (spec, go) in built)
                foreach (var (component, field, value) in spec.Fields)
                    if (value == null)
                    {
                        UnityEngine.Object.DestroyImmediate(go.transform.Find(field)?.gameObject);
                        Apply(go, component, field, null, built);
                    }
            foreach (var (spec, go) in built)
                if (!spec.Active) go.SetActive(false);
            return roots;
        }

        static GameObject Make(Obj spec, Transform parent, List<(Obj, GameObject)> built)
        {
            GameObject go = new GameObject(spec.Name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (string name in spec.Components)
            {
                Type t = Resolve(name);
                if (t != null) go.AddComponent(t);
                else if (reported.Add(name)) Engine.Log.WriteLine("[host] component type " + name + " is not compiled; skipped");
            }
            built.Add((spec, go));
            foreach (Obj child in spec.Children) Make(child, go.transform, built);
            return go;
        }

        static void Apply(GameObject go, string component, string field, object value, List<(Obj, GameObject)> built)
        {
            if (value is string key && key.StartsWith("setting:") && (value = Engine.Setting(key.Substring(8), null)) == null) return;
            Type t = Resolve(component);
            Component c = t != null ? go.GetComponent(t) : null;
            if (c == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            FieldInfo f = null;
            for (Type bt = c.GetType(); bt != null && f == null; bt = bt.BaseType) f = bt.GetField(field, flags);
            PropertyInfo p = f == null ? c.GetType().GetProperty(field, flags) : null;
            Type target = f != null ? f.FieldType : p?.PropertyType;
            if (target == null)
            {
                Engine.Log.WriteLine("[host] " + component + " has no member " + field);
                return;
            }
            object v = Convert(value, target, built);
            if (f != null) f.SetValue(c, v);
            else p.SetValue(c, v);
        }

        static object Convert(object value, Type target, List<(Obj, GameObject)> built)
        {
            if (value is string s && s.StartsWith("prefab:"))
                return ObjectAs(Engine.LoadPrefab(s.Substring(7)), target);
            if (value is string n && n.StartsWith("find:"))
            {
                Type element = target.IsArray ? target.GetElementType() : target.IsGenericType ? target.GetGenericArguments()[0] : null;
                if (element == null) return ObjectAs(Find(n.Substring(5), built), target);
                string[] names = n.Substring(5).Split(',');
                Array items = Array.CreateInstance(element, names.Length);
                for (int i = 0; i < names.Length; i++) items.SetValue(ObjectAs(Find(names[i], built), element), i);
                return target.IsArray ? items : Activator.CreateInstance(target, items);
            }
            if (value is string call && call.StartsWith("call:"))
            {
                int dot = call.LastIndexOf('.');
                string method = call.Substring(dot + 1);
                foreach (Component c in Find(call.Substring(5, dot - 5), built).GetComponents<Component>())
                    if (c is MonoBehaviour mb && c.GetType().GetMethod(method, Type.EmptyTypes) != null)
                        return new List<EventDelegate> { new EventDelegate(mb, method) };
                return null;
            }
            if (value == null || target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return Enum.Parse(target, value.ToString(), true);
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        static GameObject Find(string name, List<(Obj, GameObject)> built)
        {
            foreach (var (spec, go) in built)
                if (go.name == name) return go;
            return null;
        }

        static object ObjectAs(GameObject go, Type target)
        {
            if (go == null || target == typeof(GameObject) || target == typeof(UnityEngine.Object)) return go;
            return go.GetComponent(target);
        }
    }
}
