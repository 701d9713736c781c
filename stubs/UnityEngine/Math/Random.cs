// Stand-in for UnityEngine's Random (Unity engine): seeded pseudo-random numbers (reseeded by Engine.Reset, so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed) => s_Random = new System.Random(seed);
        public static float value => (float)s_Random.NextDouble();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
    }
}
