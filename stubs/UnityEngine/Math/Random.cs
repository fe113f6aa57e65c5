// Stand-in for the Unity engine (headless): seedable random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random(0);

        // Called by EngineHost.Reset.
        internal static void ResetState(int seed = 0) { _rng = new System.Random(seed); }
        public static void InitState(int seed) { _rng = new System.Random(seed); }

        public static float value => (float)_rng.NextDouble();
        /// <summary>
        /// Unity's value and float Range may return max, but NextDouble here never reaches 1.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)_rng.NextDouble();
        public static int Range(int min, int max) => min >= max ? min : _rng.Next(min, max);
        public static Vector2 insideUnitCircle
        {
            get { double a = _rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(_rng.NextDouble()); return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r)); }
        }
    }
}
