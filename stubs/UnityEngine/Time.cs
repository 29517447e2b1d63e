// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
namespace UnityEngine
{
    /// <summary>
    /// A deterministic simulated clock: every frame run by <see cref="StandIn.RunFrames"/> lasts
    /// <see cref="deltaTime"/> seconds (1/30 s unless set through <see cref="StandIn.SetDeltaTime"/>).
    /// </summary>
    public static class Time
    {
        internal const float DefaultDeltaTime = 1f / 30f;

        internal static double timeDouble;
        internal static float frameDelta = DefaultDeltaTime;
        private static int frames;

        /// <summary>Seconds of game time at the start of the current frame (0 during the first frame).</summary>
        public static float time
        {
            get { return (float)timeDouble; }
        }

        /// <summary>Duration of a frame in seconds.</summary>
        public static float deltaTime
        {
            get { return frameDelta; }
        }

        /// <summary>
        /// Seconds since start-up. Here it is the simulated clock (the same as <see cref="time"/>),
        /// so a test controls it by running frames.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)timeDouble; }
        }

        /// <summary>Frames started so far (1 during the first frame).</summary>
        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame()
        {
            frames++;
        }

        internal static void EndFrame()
        {
            timeDouble += frameDelta;
        }

        internal static void Reset()
        {
            timeDouble = 0;
            frames = 0;
            frameDelta = DefaultDeltaTime;
        }
    }
}
