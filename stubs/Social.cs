// Stand-in for the sign-in and achievements service: Unity's Social API (UnityEngine,
// UnityEngine.SocialPlatforms) and the Play Games plugin's PlayGamesPlatform, which can't be had
// here. Sign-in succeeds when Application.internetReachability says the network is reachable;
// reports and screens succeed only when signed in, and each prints one line.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static bool signedIn;

        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return signedIn; } }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = Application.internetReachability != NetworkReachability.NotReachable;
                Engine.Print(signedIn ? "signed in" : "sign-in failed: no network");
                callback(signedIn);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        /// <summary>Prints the line when signed in and tells the callback whether it went through.</summary>
        internal static void Report(string line, Action<bool> callback)
        {
            if (signedIn) Engine.Print(line);
            if (callback != null) callback(signedIn);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("achievement reported: " + achievementID + " " + progress + "%", callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score reported: " + score + " to " + board, callback);
        }

        public static void ShowAchievementsUI() { Report("achievements screen shown", null); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() { return Instance; }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            UnityEngine.Social.Report("achievement incremented: " + achievementID + " +" + steps, callback);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            UnityEngine.Social.Report("leaderboard shown: " + leaderboardId, null);
        }
    }
}
