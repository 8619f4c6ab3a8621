// Stand-in for the Unity engine: Random, the engine's shared pseudo-random generator.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // The upper bound is excluded; min is returned when max == min.
        public static int Range(int min, int max)
        {
            if (max > min) return min + rng.Next(max - min);
            if (max < min) return min - rng.Next(min - max);
            return min;
        }

        // Both bounds are included.
        public static float Range(float min, float max)
        {
            return min + rng.Next(0x1000001) / (float)0x1000000 * (max - min);
        }
    }
}
