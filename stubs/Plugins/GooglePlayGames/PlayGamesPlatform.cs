// Stands in for Google Play Games' PlayGamesPlatform (as Social.Active): sign-in needs the network; the service keeps
// the best score reported to each leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The service's boards outlive any one run of the game.
        private static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        private readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        // Makes the platform Social.Active; a platform already active stays (and stays signed in).
        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform active = Social.Active as PlayGamesPlatform;
            if (active == null)
                Social.Active = active = new PlayGamesPlatform();
            return active;
        }

        public ILocalUser localUser {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) {
                long kept;
                if (!best.TryGetValue(board, out kept) || score > kept)
                    best[board] = score;
                Debug.Log("[social] score " + score + " reported to " + board + ", best " + best[board]);
            } else {
                Debug.Log("[social] score " + score + " not reported: not signed in");
            }
            if (callback != null)
                callback(ok);
        }

        /// <summary>
        /// This only logs a line, while the plugin opens its leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            long kept;
            if (!user.authenticated)
                Debug.Log("[social] leaderboard " + leaderboardId + " not shown: not signed in");
            else
                Debug.Log("[social] leaderboard " + leaderboardId + (best.TryGetValue(leaderboardId, out kept) ? ", best " + kept : ", no score yet"));
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) {
                    // Sign-in here shows no UI and succeeds exactly when the network is reachable.
                    // The callback runs before Authenticate returns, whereas the plugin signs in
                    // asynchronously.
                    authenticated = Application.internetReachability != NetworkReachability.NotReachable;
                    Debug.Log(authenticated ? "[social] signed in" : "[social] sign-in failed");
                }
                if (callback != null)
                    callback(authenticated);
            }
        }
    }
}
