// Stand-in for Unity's coroutine types (UnityEngine): Coroutine, yield instructions, AsyncOperation; plus the scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float waitUntil;
        internal int suspendFrame, suspendTick;
        internal bool done, stopped;
    }

    internal static class Scheduler
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<Type, PropertyInfo> isDoneProps = new Dictionary<Type, PropertyInfo>();
        internal static int tick;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public bool cancelled;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "?") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && ((methodName != null && c.methodName == methodName) || (routine != null && c.root == routine)))
                    c.stopped = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.stopped = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.stopped = true;
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        break;
                    }
                    continue;
                }
                object y = top.Current;
                // A yielded IEnumerator runs nested in this same Coroutine, but one that also has
                // a public bool isDone property is waited on instead, unlike Unity, which would
                // run it.
                if (y is IEnumerator e2 && !(y is YieldInstruction) && IsDoneProp(y.GetType()) == null)
                {
                    c.stack.Push(e2);
                    continue;
                }
                c.wait = y;
                c.suspendFrame = Time.frameCount;
                c.suspendTick = tick;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(c);
        }

        static PropertyInfo IsDoneProp(Type t)
        {
            lock (isDoneProps)
            {
                if (!isDoneProps.TryGetValue(t, out PropertyInfo p))
                {
                    p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                    if (p != null && p.PropertyType != typeof(bool)) p = null;
                    isDoneProps[t] = p;
                }
                return p;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && c.suspendTick < tick;
            if (endOfFrame) return false;
            if (c.suspendFrame >= Time.frameCount) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= c.waitUntil;
            if (w is Coroutine co) return co.done;
            if (w is AsyncOperation op) return op.isDone;
            // Any other yielded object with a public bool isDone is waited on until it reads true,
            // and an exception from it is logged and ends the wait; Unity waits only one frame for
            // such objects.
            PropertyInfo p = IsDoneProp(w.GetType());
            if (p != null)
            {
                try
                {
                    return (bool)p.GetValue(w);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return true;
                }
            }
            return true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            tick++;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.owner == null)
                {
                    coroutines.Remove(c);
                    continue;
                }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invocations)
                if (ReferenceEquals(i.owner, owner) && (method == null || i.method == method)) i.cancelled = true;
            invocations.RemoveAll(i => i.cancelled);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invocations.ToArray())
            {
                if (i.cancelled) continue;
                if (i.owner == null)
                {
                    i.cancelled = true;
                    continue;
                }
                if (Time.time < i.due) continue;
                if (i.rate > 0f) i.due += i.rate;
                else i.cancelled = true;
                Messages.Call(i.owner, i.method, null, false);
            }
            invocations.RemoveAll(i => i.cancelled);
        }

        internal static void Forget(MonoBehaviour owner)
        {
            StopAll(owner);
            CancelInvoke(owner, null);
        }
    }
}
