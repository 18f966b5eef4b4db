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

        [Obsolete("Use InitState")]
        public static int seed
        {
            get { return (int)s_State.s0; }
            set { InitState(value); }
        }

        public static State state
        {
            get { return s_State; }
            set { s_State = value; }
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

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Normalize(new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f))); }
        }
        public static Quaternion rotationUniform { get { return rotation; } }

        public static Color ColorHSV() { return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax) { return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax) { return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax) { return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f); }
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value), true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
