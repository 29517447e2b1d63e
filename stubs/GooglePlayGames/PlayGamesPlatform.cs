// Stand-in for the Google Play Games plugin for Unity (sign-in, leaderboards, achievements): no
// Google Play service exists here. Sign-in answers "not signed in"; the other calls are accepted
// and kept, in order, in PlayGamesPlatform.Calls.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static readonly List<string> calls = new List<string>();
        private static PlayGamesPlatform instance;

        /// <summary>The platform, once InitializeInstance has set it up.</summary>
        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        /// <summary>Every call made to the platform since the process started, as text such as "Authenticate(silent)".</summary>
        public static IReadOnlyList<string> Calls
        {
            get { return calls; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
            calls.Add("InitializeInstance");
        }

        /// <summary>Makes Play Games the social platform (kept only).</summary>
        public static void Activate()
        {
            calls.Add("Activate");
        }

        /// <summary>Signing in, silently or with Google's dialog: the callback is told it failed.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            calls.Add(silent ? "Authenticate(silent)" : "Authenticate");
            callback(false);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            calls.Add("ShowLeaderboardUI(" + leaderboardId + ")");
        }

        public void SignOut()
        {
            calls.Add("SignOut");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>The settings the platform is set up with (none are used here).</summary>
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Saved games in the cloud (the game names the namespace only).</summary>
    public interface ISavedGameClient
    {
    }
}
