// Stand-in for the Unity engine: frame time. Every frame is Host.FrameTime of real time, scaled
// by timeScale; inside FixedUpdate deltaTime is the fixed step.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Starts at the host's frame time, where Unity's default is 0.02 seconds.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float smoothDeltaTime
        {
            // There is no smoothing here: this is the last frame's scaled delta, while Unity
            // averages over recent frames.
            get { return frameDelta; }
        }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            realtimeSinceStartup += realDelta;
            frameDelta = realDelta * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }

        internal static void Reset()
        {
            time = unscaledTime = timeSinceLevelLoad = fixedTime = frameDelta = 0f;
            timeScale = 1f;
            fixedDeltaTime = Host.FrameTime;
            inFixedStep = false;
        }
    }
}
