// Stand-in for the Unity engine (UnityEngine.Random): deterministic, seeded by the host.
namespace UnityEngine
{
    public static class Random
    {
        static int lastSeed;
        static System.Random rng = new System.Random(0);

        // Called by StandIn.SetSeed and by StandIn.Reset (with the last seed again).
        internal static void Seed(int s)
        {
            lastSeed = s;
            rng = new System.Random(s);
        }

        internal static void Reseed() { Seed(lastSeed); }

        // 0..1, both ends included.
        public static float value
        {
            get { return rng.Next(0x1000001) / (float)0x1000000; }
        }

        // min inclusive, max inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive (when max < min: in (max, min]).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + rng.Next(max - min);
            return min - rng.Next(min - max);
        }
    }
}
