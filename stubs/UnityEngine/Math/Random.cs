// Stand-in for the Unity engine (UnityEngine): Random (xorshift128, deterministic per seed; seed 0 at start).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static int lastSeed;

        static Random()
        {
            // The stub starts from seed 0, so every run repeats the same sequence, while Unity
            // seeds from a random value at startup.
            InitState(0);
        }

        public static void InitState(int seed)
        {
            lastSeed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1;
            s2 = s1 * 1812433253u + 1;
            s3 = s2 * 1812433253u + 1;
        }

        public static int seed
        {
            get { return lastSeed; }
            set { InitState(value); }
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            return s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
        }

        public static float value => (Next() & 0x7FFFFF) / 8388607f;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : unchecked(min + (int)(Next() % (uint)((long)max - min)));

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = value * 2 * Mathf.PI, r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = value * 2 * Mathf.PI, r = Mathf.Sqrt(1 - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1 / 3.0);
    }
}
