// Stand-in for UnityEngine's Random (Unity engine): seeded pseudo-random numbers (reseeded by Engine.Reset, so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed) => s_Random = new System.Random(seed);
    }
}
