// Stand-in for the Unity engine's Mathf: float helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static int CeilToInt(float f) => (int)Math.Ceiling(f);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        // Halves round to even, as in the engine.
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static int Min(int a, int b) => a < b ? a : b;
    }
}
