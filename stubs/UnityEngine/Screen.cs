// Stand-in for the Unity engine's Screen (a fixed portrait phone screen) and SleepTimeout.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
