/*
 * Wraps Unity's Debug.Log behind a compile-time constant; with CanLog false, every call here logs
 * nothing.
 */
using UnityEngine;

// Logging

public static class Mlog
{
    const bool CanLog = false;
    
    public static void Log(object message)
    {
        if (CanLog)
        {
            Debug.Log(message);
        }
    }
    
    public static void Log(object message, Object context)
    {
        if (CanLog)
        {
            Debug.Log(message, context);
        }
    }
}
