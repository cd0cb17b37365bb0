// Stand-in for UnityEngine.Random (engine stand-in): written from Unity's public documentation.
namespace UnityEngine
{
    // Shared generator backed by System.Random; InitState makes sequences repeatable.
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        // Random float in 0..1, both ends inclusive.
        public static float value { get { return (float)(s_Random.Next() / (double)(int.MaxValue - 1)); } }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max is exclusive; equal bounds return min; if min > max the two are swapped.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive) { int t = minInclusive; minInclusive = maxExclusive; maxExclusive = t; }
            return (int)s_Random.NextInt64(minInclusive, maxExclusive);
        }
    }
}
