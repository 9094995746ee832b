// Stand-in for Unity's Debug (UnityEngine): log lines go to Engine.Log; drawing calls do nothing.
using System;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Engine.Log.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("[warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Engine.Log.WriteLine("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        // Like Unity's console: the exception and the script frames, without the reflection plumbing.
        public static void LogException(Exception exception)
        {
            StringBuilder sb = new StringBuilder("[exception] ").Append(exception.GetType().FullName).Append(": ").Append(exception.Message);
            foreach (string line in (exception.StackTrace ?? "").Split('\n'))
                if (!line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle.")) sb.Append('\n').Append(line.TrimEnd());
            if (exception.InnerException != null) sb.Append("\n ---> ").Append(exception.InnerException);
            Engine.Log.WriteLine(sb.ToString());
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }
}
