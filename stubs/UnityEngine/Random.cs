// Stand-in for UnityEngine (plain, for running the game without Unity): Random, a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rng = new System.Random(0);

        public static void InitState(int seed) => _rng = new System.Random(seed);

        /// <summary>A float in [0, 1] inclusive.</summary>
        public static float value => (float)_rng.Next(0, 16777217) / 16777216f;

        /// <summary>An int in [min, max); min when they are equal, in (max, min] when swapped.</summary>
        public static int Range(int min, int max) => max == min ? min : max > min ? _rng.Next(min, max) : _rng.Next(max + 1, min + 1);

        /// <summary>A float in [min, max] inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        internal static void Reset() => _rng = new System.Random(0);
    }
}
