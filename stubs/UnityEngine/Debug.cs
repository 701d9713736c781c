// Stand-in for UnityEngine's Debug, LogType and UnityEngine.Assertions.Assert (Unity engine): log messages go to
// stderr and to Application.logMessageReceived (where tests can capture them).
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) =>
            Application.Log(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "");

        private static void Write(LogType type, object message) => Application.Log(type, message?.ToString() ?? "Null", "");
    }
}

namespace UnityEngine.Assertions
{
    // The namespace the project's files import; nothing in it is called.
    public static class Assert
    {
    }
}
