// Stand-in for UnityEngine's Random: an xorshift128 generator, seeded anew on each start as Unity
// does; InitState sets a seed.
namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(System.Environment.TickCount ^ System.Guid.NewGuid().GetHashCode());
        }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // The max is excluded; equal bounds give min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + Next() % (uint)(maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - Next() % (uint)(minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
