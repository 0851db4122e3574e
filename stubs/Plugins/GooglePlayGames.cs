// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a local player who signs in when asked, and the
// achievements reported for that player, kept while the engine runs and answered on a later frame. LocalPlayGames shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    // What the local Play Games holds: whether its player is signed in, the achievements' progress, how often their screen was shown.
    public static class LocalPlayGames
    {
        internal sealed class Store
        {
            public bool authenticated;
            public int achievementsShown;
            public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        }

        internal static Store State { get { return PluginLoop.State<Store>(); } }

        public static bool Authenticated { get { return State.authenticated; } }
        public static IDictionary<string, double> Achievements { get { return new Dictionary<string, double>(State.achievements); } }
        public static int AchievementsShown { get { return State.achievementsShown; } }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return LocalPlayGames.State.authenticated; } }

            public void Authenticate(Action<bool> callback)
            {
                PluginLoop.Later(() =>
                {
                    LocalPlayGames.State.authenticated = true;
                    Debug.Log("Play Games: signed in");
                    if (callback != null) callback(true);
                });
            }
        }

        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        readonly ILocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        // Progress only grows, and only a signed-in player's counts.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            PluginLoop.Later(() =>
            {
                var state = LocalPlayGames.State;
                if (state.authenticated)
                {
                    double before;
                    state.achievements.TryGetValue(achievementID, out before);
                    state.achievements[achievementID] = Math.Max(before, progress);
                    Debug.Log("Play Games: achievement " + achievementID + " at " + state.achievements[achievementID] + "%");
                }
                if (callback != null) callback(state.authenticated);
            });
        }

        public void ShowAchievementsUI()
        {
            var state = LocalPlayGames.State;
            state.achievementsShown++;
            Debug.Log("Play Games: achievements " + string.Join(", ", state.achievements.Select(a => a.Key + " " + a.Value + "%")));
        }
    }
}
