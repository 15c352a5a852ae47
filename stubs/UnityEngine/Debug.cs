// Stand-in for UnityEngine: Debug, written to the host's log only when Host.Verbose is set.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (Host.Verbose)
                Host.Write("debug: " + message);
        }

        public static void LogError(object message)
        {
            if (Host.Verbose)
                Host.Write("error: " + message);
        }
    }
}
