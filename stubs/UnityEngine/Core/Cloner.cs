// Part of the Unity stand-in (UnityEngine): Instantiate's deep clone of an object with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Any other Object is only copied field by field, so its reference fields point at
                // the same objects as the original's; Unity makes a serialized copy.
                Object copy = (Object)memberwiseClone.Invoke(original, null);
                copy.instanceId = new Object().instanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Lifecycle.suspend++;
            try
            {
                clone = CloneTree(source, map);
                foreach (Object o in new List<Object>(map.Values))
                    if (o is Component c && !(c is Transform)) Repoint(c, map);
                clone.name = source.name + "(Clone)";
                clone.keepOnLoad = false;
                if (parent != null) clone.tr.SetParent(parent, false);
                if (place)
                {
                    clone.tr.position = position;
                    clone.tr.rotation = rotation;
                }
                if (parent == null || parent.owner.inScene) Engine.AddTreeToScene(clone);
            }
            finally
            {
                Lifecycle.suspend--;
            }
            Lifecycle.Activate(clone);
            return original is Component ? (Object)map[original] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            go.components.Clear();
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                // Copies every field, private ones without [SerializeField] included, where
                // Unity's Instantiate copies only serialized fields, so values Unity would reset
                // carry over here; reference values that Copy does not duplicate, such as a Queue
                // or an object of a class without [Serializable], stay shared with the original.
                Component copy = (Component)memberwiseClone.Invoke(c, null);
                copy.instanceId = new Object().instanceId;
                copy.owner = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = mb.enableCalled = false;
                if (copy is Transform t)
                {
                    t.parentT = null;
                    t.children = new List<Transform>();
                    go.tr = t;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cc = CloneTree(child.owner, map);
                cc.tr.parentT = go.tr;
                go.tr.children.Add(cc.tr);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = f.FieldType;
                        if (ft.IsValueType || ft == typeof(string)) continue;
                        list.Add(f);
                    }
                }
                found = list.ToArray();
                fieldCache[type] = found;
                return found;
            }
        }

        // Points references to objects of the cloned hierarchy at their clones; gives the clone its own
        // collections and [Serializable] data objects, as Unity's serialized copy would.
        static void Repoint(Component c, Dictionary<Object, Object> map)
        {
            CopyFields(c, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
        }

        static void CopyFields(object target, Dictionary<Object, Object> map, Dictionary<object, object> copies, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                if (v == null) continue;
                object n = Copy(v, map, copies, depth);
                if (!ReferenceEquals(n, v)) f.SetValue(target, n);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, Dictionary<object, object> copies, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Delegate) return null;
            if (v is string || depth > 6) return v;
            if (copies.TryGetValue(v, out object done)) return done;
            Type type = v.GetType();
            object copy = null;
            if (v is Array arr)
            {
                Array a = (Array)arr.Clone();
                copies[v] = a;
                if (a.Rank == 1 && !type.GetElementType().IsPrimitive)
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) != null) a.SetValue(Copy(a.GetValue(i), map, copies, depth + 1), i);
                return a;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def != typeof(List<>) && def != typeof(Dictionary<,>) && def != typeof(HashSet<>)) return v;
                try
                {
                    copy = Activator.CreateInstance(type, v);
                }
                catch (Exception)
                {
                    return v;
                }
                copies[v] = copy;
                if (copy is IList list)
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] != null && !list[i].GetType().IsPrimitive) list[i] = Copy(list[i], map, copies, depth + 1);
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                copy = memberwiseClone.Invoke(v, null);
                copies[v] = copy;
                CopyFields(copy, map, copies, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
