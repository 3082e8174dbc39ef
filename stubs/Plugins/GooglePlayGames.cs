// Stand-in for the Google Play Games sign-in service (GooglePlayGames.PlayGamesPlatform): a
// local player. Activate makes it Social.Active; Authenticate succeeds unless a test sets
// PlayGamesPlatform.AuthenticateSucceeds to false; reported scores and achievement progress are
// kept per board and achievement id, and the two UI calls print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>Test switch: the answer the sign-in gives (true by default).</summary>
        public static bool AuthenticateSucceeds = true;

        /// <summary>When true, every report is printed as it arrives.</summary>
        public static bool DebugLogEnabled;

        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>Routes UnityEngine.Social to this platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Keeps the best score of each board.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                if (!scores.TryGetValue(board, out best) || score > best)
                    scores[board] = score;
            }
            if (DebugLogEnabled)
                UnityEngine.Debug.Log("PlayGames: ReportScore " + board + " " + score + (ok ? "" : " refused, not signed in"));
            if (callback != null)
                callback(ok);
        }

        /// <summary>Keeps the highest progress (0 to 100) of each achievement.</summary>
        public void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                double old;
                if (!progress.TryGetValue(achievementID, out old) || progressValue > old)
                    progress[achievementID] = progressValue;
            }
            if (DebugLogEnabled)
                UnityEngine.Debug.Log("PlayGames: ReportProgress " + achievementID + " " + progressValue + (ok ? "" : " refused, not signed in"));
            if (callback != null)
                callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            UnityEngine.Debug.Log("PlayGames leaderboards:" + (scores.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, long> s in scores)
                UnityEngine.Debug.Log("  " + s.Key + ": " + s.Value);
        }

        public void ShowAchievementsUI()
        {
            UnityEngine.Debug.Log("PlayGames achievements:" + (progress.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, double> a in progress)
                UnityEngine.Debug.Log("  " + a.Key + ": " + a.Value + "%");
        }

        public void SignOut()
        {
            user.signedIn = false;
        }

        private class LocalUser : ILocalUser
        {
            internal bool signedIn;

            public void Authenticate(Action<bool> callback)
            {
                signedIn = AuthenticateSucceeds;
                UnityEngine.Debug.Log("PlayGames: sign-in " + (signedIn ? "succeeded" : "failed"));
                if (callback != null)
                    callback(signedIn);
            }

            public bool authenticated
            {
                get { return signedIn; }
            }
        }
    }
}
