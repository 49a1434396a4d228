// Stand-in for the Unity engine: Time (frame and fixed-step clocks, driven by EngineHost)
namespace UnityEngine
{
    public static class Time
    {
        private static double frameTime;
        private static double fixedTime;
        private static double unscaledTimeD;
        private static float frameDelta;
        private static float unscaledDelta;
        internal static bool inFixedStep;

        public static float fixedDeltaTime = 0.02f;

        // Inside a fixed step the clock reads the fixed step's time and length, as in Unity.
        internal static double timeD
        {
            get { return inFixedStep ? fixedTime : frameTime; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        internal static void BeginFrame(float delta)
        {
            frameDelta = delta;
            unscaledDelta = delta;
            frameTime += delta;
            unscaledTimeD += delta;
        }

        // Starts the next fixed step if one is due before the frame's time; false when none is.
        internal static bool BeginFixedStep()
        {
            if (fixedTime + fixedDeltaTime > frameTime + 1e-6)
            {
                return false;
            }
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            inFixedStep = false;
        }

        internal static void Reset()
        {
            frameTime = 0;
            fixedTime = 0;
            unscaledTimeD = 0;
            frameDelta = 0f;
            unscaledDelta = 0f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
        }
    }
}
