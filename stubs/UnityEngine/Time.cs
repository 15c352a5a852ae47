// Stand-in for UnityEngine: Time, the simulated clock (a fixed step per frame, no wall clock).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Host.DeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return Host.DeltaTime; }
        }

        public static float time { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return time; }
        }

        public static int frameCount { get; internal set; }
    }
}
