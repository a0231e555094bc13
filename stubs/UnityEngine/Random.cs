// Stand-in for UnityEngine.Random: Unity's ranges over one seeded generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // In [0, 1], both ends included, as in Unity.
        public static float value => rng.Next(0, 0x1000001) / (float)0x1000000;

        public static float Range(float min, float max) => min + (max - min) * value;

        // max is excluded; when min > max the result is in (max, min], as in Unity.
        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)((uint)rng.Next() % (uint)(max - min));
            if (min > max) return min - (int)((uint)rng.Next() % (uint)(min - max));
            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
