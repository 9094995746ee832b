// Stand-in for the "Advanced C# Messenger" community script (global static class Messenger): a string-keyed event bus.
using System;
using System.Collections.Generic;

public static class Messenger
{
    private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    private static void Add(string eventType, Delegate listener)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != listener.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, d.GetType().Name, listener.GetType().Name));
        }
        eventTable[eventType] = Delegate.Combine(d, listener);
    }

    private static void Remove(string eventType, Delegate listener)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
        {
            // Removing a listener from an event type that has no listeners does nothing here,
            // while the community script throws in that case.
            return;
        }
        d = Delegate.Remove(d, listener);
        if (d == null)
        {
            eventTable.Remove(eventType);
        }
        else
        {
            eventTable[eventType] = d;
        }
    }

    private static T Get<T>(string eventType) where T : class
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
        {
            return null;
        }
        var callback = d as T;
        if (callback == null)
        {
            throw new InvalidOperationException(string.Format(
                "Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
        }
        return callback;
    }

    public static void AddListener(string eventType, Action handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        Remove(eventType, handler);
    }

    // The delegate is taken before the call, so listeners added or removed meanwhile apply from the next broadcast.
    public static void Broadcast(string eventType)
    {
        var callback = Get<Action>(eventType);
        if (callback != null)
        {
            callback();
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        var callback = Get<Action<T>>(eventType);
        if (callback != null)
        {
            callback(arg1);
        }
    }
}
