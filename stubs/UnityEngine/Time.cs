// Stand-in for Unity's UnityEngine.Time on the simulated clock that EngineHost.RunFrame advances: a frame
// lasts 1/Application.targetFrameRate (1/60 when that is 0 or less).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        internal static double unscaledTimeValue;
        internal static double fixedTimeValue;
        internal static bool inFixedStep;
        private static float frameDelta;
        private static float unscaledFrameDelta;
        private static float scale = 1f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledFrameDelta; }
        }

        public static float time
        {
            get { return (float)(inFixedStep ? fixedTimeValue : timeValue); }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeValue; }
        }

        /// <summary>
        /// Fixed at 0.02 s with no setter, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set
            {
                scale = value;
            }
        }

        internal static void Advance()
        {
            float frame = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            unscaledFrameDelta = frame;
            frameDelta = frame * scale;
            timeValue += frameDelta;
            unscaledTimeValue += frame;
        }
    }
}
