// Stand-in for UnityEngine: Application and Screen (a phone's portrait screen); links and quitting go to the host's log.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Host.Write("url: " + url);
        }

        public static void Quit()
        {
            Host.Write("quit");
            Host.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int height
        {
            get { return 1920; }
        }
    }
}
