// Stand-in for the Supersonic ad SDK: there is no ad service here; its agent accepts the game's calls and does nothing.
public static class Supersonic
{
    public static class Agent
    {
        public static void start() { }
        public static void reportAppStarted() { }
        public static void onPause() { }
        public static void onResume() { }
    }
}
