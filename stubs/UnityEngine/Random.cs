// Stand-in for Unity's UnityEngine.Random, written for this project (plays Unity's part on .NET): seedable.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static float value => (float)rng.NextDouble();

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
    }
}
