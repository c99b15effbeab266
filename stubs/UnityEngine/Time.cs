// Stand-in for the engine's Time: advanced by EngineLoop; deltaTime is scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance( float dt )
        {
            unscaledDeltaTime = dt;
            // The frame's delta is not capped by a maximumDeltaTime, unlike Unity, which limits
            // deltaTime on long frames.
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
