// Stand-in for the Flurry Analytics plugin (FlurryAnalytics): events are recorded in the log ("[Flurry] ...").
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics
{
    private static readonly FlurryAnalytics Shared = new FlurryAnalytics();

    public static FlurryAnalytics Instance
    {
        get { return Shared; }
    }

    public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
    {
        string args = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("[Flurry] " + eventName + " {" + args + "}");
    }
}
