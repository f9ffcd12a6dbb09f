// The Unity stand-in: UnityEngine.Time, the game clock that the player loop advances.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float ms_Time;
        internal static float ms_DeltaTime;
        internal static float ms_UnscaledTime;
        internal static float ms_UnscaledDeltaTime;
        internal static float ms_LevelLoadTime;
        internal static int ms_FrameCount;
        private static float ms_TimeScale = 1f;

        public static float time { get { return ms_Time; } }
        public static float deltaTime { get { return ms_DeltaTime; } }
        /// <summary>
        /// This grows only through Advance, not with the real clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return ms_UnscaledTime; } }
        /// <summary>
        /// This equals time here, where Unity gives the time of the last fixed update.
        /// </summary>
        public static float fixedTime { get { return ms_Time; } }
        public static float timeSinceLevelLoad { get { return ms_Time - ms_LevelLoadTime; } }
        public static int frameCount { get { return ms_FrameCount; } }

        public static float timeScale
        {
            get { return ms_TimeScale; }
            set { ms_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float deltaTime)
        {
            ms_FrameCount++;
            ms_UnscaledDeltaTime = deltaTime;
            ms_UnscaledTime += deltaTime;
            ms_DeltaTime = deltaTime * ms_TimeScale;
            ms_Time += ms_DeltaTime;
        }
    }
}
