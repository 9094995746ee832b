// Stand-in for iTween (global class iTween): MoveTo, ScaleTo and ValueTo run over the frames by a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only easeInQuad is known here; any other ease that iTween would apply runs as easeOutExpo,
    /// iTween's default.
    /// </summary>
    public enum EaseType { easeInQuad }

    public enum LoopType { none, loop, pingPong }

    private enum Kind { Move, Scale, Value }

    private Kind kind;
    private Hashtable args;
    private float time = 1f;
    private float delay;
    private bool isLocal;
    private EaseType? ease;
    private LoopType loop;
    private bool started;
    private bool stopped;
    private bool reverse;
    private float runningTime;
    private Vector3 fromVector;
    private Vector3 toVector;
    private float fromValue;
    private float toValue;
    private bool intValue;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int k = 0; k < args.Length - 1; k += 2)
        {
            table[args[k]] = args[k + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    private static void Launch(GameObject target, Hashtable raw, Kind kind)
    {
        if (target == null || raw == null)
        {
            return;
        }
        // iTween reads its keys in lower case ("easeType" and "easetype" are one key).
        var args = new Hashtable();
        foreach (DictionaryEntry e in raw)
        {
            args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        if (kind != Kind.Value)
        {
            // a new move or scale replaces the one of the same kind still running on the object
            foreach (var old in target.GetComponents<iTween>())
            {
                if (old.kind == kind && !old.stopped)
                {
                    old.Stop();
                }
            }
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        // Only time, delay, islocal, easetype and looptype, plus the position, scale, from, to and
        // callback keys, are read; iTween's other keys, such as path, speed or x, y and z, are
        // ignored here.
        tween.time = Number(args["time"], 1f);
        tween.delay = Number(args["delay"], 0f);
        tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
        if (args["easetype"] is EaseType)
        {
            tween.ease = (EaseType)args["easetype"];
        }
        else if (args["easetype"] is string)
        {
            EaseType parsed;
            if (Enum.TryParse((string)args["easetype"], true, out parsed))
            {
                tween.ease = parsed;
            }
        }
        if (args["looptype"] is LoopType)
        {
            tween.loop = (LoopType)args["looptype"];
        }
        else if (args["looptype"] is string)
        {
            Enum.TryParse((string)args["looptype"], true, out tween.loop);
        }
    }

    private static float Number(object value, float fallback)
    {
        if (value == null)
        {
            return fallback;
        }
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Vector3 VectorArg(object value, Vector3 fallback)
    {
        if (value is Vector3)
        {
            return (Vector3)value;
        }
        if (value is Transform)
        {
            return ((Transform)value).position;
        }
        return fallback;
    }

    private void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    private void Begin()
    {
        started = true;
        if (kind == Kind.Move)
        {
            fromVector = isLocal ? transform.localPosition : transform.position;
            toVector = VectorArg(args["position"], fromVector);
        }
        else if (kind == Kind.Scale)
        {
            fromVector = transform.localScale;
            toVector = VectorArg(args["scale"], fromVector);
        }
        else
        {
            // Only numbers are tweened here; iTween's ValueTo also takes colours, vectors and
            // rects, which make Convert.ToSingle throw in this stub.
            intValue = args["from"] is int || args["from"] is long;
            fromValue = Number(args["from"], 0f);
            toValue = Number(args["to"], 0f);
        }
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
        }
        runningTime += Time.deltaTime;
        bool done = time <= 0f || runningTime >= time;
        Apply(done ? 1f : runningTime / time);
        if (!done)
        {
            return;
        }
        if (loop == LoopType.pingPong)
        {
            reverse = !reverse;
            runningTime = 0f;
        }
        else if (loop == LoopType.loop)
        {
            runningTime = 0f;
        }
        else
        {
            stopped = true;
            Callback("oncomplete", "oncompletetarget", args["oncompleteparams"]);
            Destroy(this);
        }
    }

    private float Ease(float t)
    {
        if (ease == EaseType.easeInQuad)
        {
            return t * t;
        }
        // iTween's default ease is easeOutExpo
        return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
    }

    private void Apply(float percentage)
    {
        float t = Ease(reverse ? 1f - percentage : percentage);
        if (kind == Kind.Value)
        {
            float v = fromValue + (toValue - fromValue) * t;
            object current = intValue ? (object)(int)Math.Round(v) : v;
            Callback("onupdate", "onupdatetarget", current);
            return;
        }
        Vector3 v3 = fromVector + (toVector - fromVector) * t;
        if (kind == Kind.Scale)
        {
            transform.localScale = v3;
        }
        else if (isLocal)
        {
            transform.localPosition = v3;
        }
        else
        {
            transform.position = v3;
        }
        if (args["onupdate"] != null)
        {
            Callback("onupdate", "onupdatetarget", args["onupdateparams"]);
        }
    }

    private void Callback(string nameKey, string targetKey, object value)
    {
        var method = args[nameKey] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        var target = args[targetKey] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
