// Stand-in for UnityEngine.Random (Unity engine): seedable xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static State s_State;

        static Random() { InitState(0); }

        internal static void Reset() { InitState(0); }

        public static void InitState(int seed)
        {
            uint s = (uint)seed;
            s_State.s0 = s;
            s_State.s1 = s_State.s0 * 1812433253u + 1u;
            s_State.s2 = s_State.s1 * 1812433253u + 1u;
            s_State.s3 = s_State.s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s_State.s0 ^ (s_State.s0 << 11);
            s_State.s0 = s_State.s1;
            s_State.s1 = s_State.s2;
            s_State.s2 = s_State.s3;
            s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
            return s_State.s3;
        }

        // [0, 1]
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return max + 1 + (int)(Next() % (uint)(min - max)) ;
            return min + (int)(Next() % (uint)(max - min));
        }
    }
}
