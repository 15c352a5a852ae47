// Stand-in for UnityEngine: Random, a seeded generator so that runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random(1);

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
