// Part of the Unity stand-in (UnityEngine): message dispatch by reflection and the script lifecycle (Awake, OnEnable ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // [0] = the parameterless overload, [1] = the one-parameter overload.
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                found = new MethodInfo[2];
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n < 2 && found[n] == null) found[n] = m;
                    }
                }
                cache[(type, name)] = found;
                return found;
            }
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            MethodInfo[] m = Find(mb.GetType(), name);
            return m[0] != null || m[1] != null;
        }

        // Calls the method; an IEnumerator result of a lifecycle message is started as a coroutine.
        internal static object Call(MonoBehaviour mb, string name, object arg, bool quiet)
        {
            MethodInfo[] m = Find(mb.GetType(), name);
            MethodInfo method = null;
            object[] args = null;
            if (m[1] != null && (arg != null || m[0] == null))
            {
                method = m[1];
                Type pt = method.GetParameters()[0].ParameterType;
                if (arg == null || pt.IsInstanceOfType(arg)) args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                else
                {
                    try
                    {
                        args = new[] { Convert.ChangeType(arg, pt) };
                    }
                    catch (Exception)
                    {
                        method = m[0];
                    }
                }
            }
            else method = m[0];
            if (method == null)
            {
                if (!quiet) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Sends a message; returns whether a receiver existed.
        internal static bool Send(MonoBehaviour mb, string name, object arg, bool startCoroutine)
        {
            if (!Has(mb, name)) return false;
            object r = Call(mb, name, arg, true);
            if (startCoroutine && r is IEnumerator e) Scheduler.Start(mb, e, null);
            return true;
        }
    }

    internal static class Lifecycle
    {
        internal static int suspend;

        internal static void Activate(GameObject go)
        {
            if (suspend > 0 || go == null || !go.activeInHierarchy) return;
            ActivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeSelfValue || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!go.activeInHierarchy) return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Engine.behaviours.Add(mb);
                    Messages.Send(mb, "Awake", null, true);
                }
                if (mb.enabled && !mb.enableCalled && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.enableCalled = true;
                    Messages.Send(mb, "OnEnable", null, true);
                }
            }
            foreach (Transform child in go.tr.children.ToArray())
                if (go.activeInHierarchy) ActivateTree(child.owner);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb, true);
            foreach (Transform child in go.tr.children.ToArray()) Deactivate(child.owner);
        }

        static void Disable(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Messages.Send(mb, "OnDisable", null, false);
            }
            if (stopCoroutines) Scheduler.StopAll(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Messages.Send(mb, "OnEnable", null, true);
            }
            else if (!mb.enabled) Disable(mb, false);
        }

        // OnDisable/OnDestroy of a component that goes away; it is then marked destroyed.
        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb, true);
                if (mb.awoken) Messages.Send(mb, "OnDestroy", null, false);
                Scheduler.Forget(mb);
                Engine.behaviours.Remove(mb);
            }
            c.destroyed = true;
        }
    }
}
