// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
namespace UnityEngine
{
    /// <summary>Pseudo-random numbers from a fixed seed (reset by <see cref="StandIn.Reset"/>), so runs repeat.</summary>
    public static class Random
    {
        private const int Seed = 12345;
        private static System.Random generator = new System.Random(Seed);

        /// <summary>A float in [min, max] (both ends included).</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(generator.NextDouble() * (max - min));
        }

        /// <summary>An int in [min, max) (max excluded); min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        internal static void Reset()
        {
            generator = new System.Random(Seed);
        }
    }
}
