// Stand-in for the Unity engine's Screen (a fixed portrait phone screen) and SleepTimeout.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
