// Stand-in for the Unity engine's ILogger (the type of Debug.unityLogger) and its LogType.
namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public interface ILogger
    {
        void Log(LogType logType, string tag, object message, Object context);
    }
}
