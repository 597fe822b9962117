// Stand-in for the Unity engine's Application: a mobile (Android) player whose data folder the host chooses (by
// default a new temporary folder); Quit is recorded for the host to read.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        Android
    }

    public static class Application
    {
        private static string dataPath;

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string identifier => "com.example.cookinggame";

        public static string version => "1.0";

        public static int targetFrameRate { get; set; }

        public static string persistentDataPath => dataPath ??= Directory.CreateTempSubdirectory("engine-").FullName;

        // Stand-in only: whether the game called Quit.
        public static bool IsQuitRequested { get; private set; }

        public static void Quit()
        {
            IsQuitRequested = true;
        }

        internal static void SetPersistentDataPath(string path)
        {
            dataPath = path;
        }

        internal static void Reset()
        {
            dataPath = null;
            IsQuitRequested = false;
        }
    }
}
