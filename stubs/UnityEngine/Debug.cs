// Stand-in for the Unity engine (UnityEngine.Debug): log lines to stdout, drawing does nothing.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(string text, string trace, LogType type)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Error ? "Error: " : type == LogType.Exception ? "Exception: " : "";
            Console.WriteLine(prefix + text);
            Application.Log(text, trace, type);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message), "", LogType.Log); }
        public static void LogWarning(object message) { Write(Text(message), "", LogType.Warning); }
        public static void LogError(object message) { Write(Text(message), "", LogType.Error); }

        public static void LogException(Exception exception)
        {
            StandIn.exceptions.Add(exception);
            Write(exception.ToString(), exception.StackTrace ?? "", LogType.Exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
