// Stand-in for Unity's Time: the frame's times, set by the frame loop (Host.Step).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            now = 0;
            deltaTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
