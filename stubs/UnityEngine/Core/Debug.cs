// Stand-in for Unity's Debug (UnityEngine): log lines go to Engine.Log; drawing calls do nothing.
using System;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Engine.Log.WriteLine("[error] " + message); }
        // Like Unity's console: the exception and the script frames, without the reflection plumbing.
        public static void LogException(Exception exception)
        {
            StringBuilder sb = new StringBuilder("[exception] ").Append(exception.GetType().FullName).Append(": ").Append(exception.Message);
            foreach (string line in (exception.StackTrace ?? "").Split('\n'))
                if (!line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle.")) sb.Append('\n').Append(line.TrimEnd());
            if (exception.InnerException != null) sb.Append("\n ---> ").Append(exception.InnerException);
            Engine.Log.WriteLine(sb.ToString());
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
