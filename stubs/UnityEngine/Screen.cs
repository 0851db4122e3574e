// Stand-in for the Unity engine's Screen and SystemInfo: a screen size the host sets through Player and a device identifier.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return System.Environment.MachineName; } }
    }
}
