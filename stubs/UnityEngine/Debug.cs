// Stand-in for UnityEngine.Debug (Unity engine): log lines are printed as "log:", "warning:", "error:".
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Nothing is reported once the game switches its logger off (logger.logEnabled = false).
        public static void Log(object message) { if (s_Logger.logEnabled) EngineLoop.Log("log: " + Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { if (s_Logger.logEnabled) EngineLoop.Log("warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { if (s_Logger.logEnabled) EngineLoop.Log("error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>
        /// Prints even when logEnabled is false, unlike Log, LogWarning and LogError here. Unity's
        /// LogException goes through the logger and is silenced with the rest.
        /// </summary>
        public static void LogException(Exception exception) { EngineLoop.LogException(exception); }
        public static void LogException(Exception exception, Object context) { EngineLoop.LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Str(message)); }
        /// <summary>
        /// The DrawLine and DrawRay overloads do nothing here; Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Does nothing here; Unity pauses the editor.
        /// </summary>
        public static void Break() { }
        public static bool isDebugBuild { get { return true; } }
        public static ILogger logger { get { return s_Logger; } }
        public static ILogger unityLogger { get { return s_Logger; } }
        static readonly ILogger s_Logger = new Logger();

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(object message);
    }

    public class Logger : ILogger
    {
        bool m_Enabled = true;
        public bool logEnabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public void Log(object message) { Debug.Log(message); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
