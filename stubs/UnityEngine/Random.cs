// Stand-in for the Unity engine's Random: a generator with a fixed seed, reset by EngineHost.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private const int Seed = 12345;
        private static System.Random generator = new System.Random(Seed);

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }

        internal static void Reset()
        {
            generator = new System.Random(Seed);
        }
    }
}
