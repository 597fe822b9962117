// Stand-in for the Unity engine's Debug and its unityLogger: each message is one line on standard output and in
// EngineHost.LogLines.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        internal static void Write(LogType type, object message)
        {
            // Warnings, errors and exceptions get their type as a prefix to the text here, unlike
            // Unity, which keeps the log type apart from the message.
            string line = (type == LogType.Log ? "" : type + ": ") + message;
            EngineHost.LogLines.Add(line);
            Console.WriteLine(line);
        }

        private sealed class Logger : ILogger
        {
            public void Log(LogType logType, string tag, object message, Object context)
            {
                Write(logType, tag + ": " + message);
            }
        }
    }
}
