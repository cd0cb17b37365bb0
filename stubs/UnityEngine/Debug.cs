// Stand-in for UnityEngine.Debug (engine stand-in): console output that also raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Messages print to the console, prefixed by their type unless plain Log, then reach
    /// Application.RaiseLog.
    /// </summary>
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }

        /// <summary>
        /// Draws nothing here, where Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }

        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }
}
