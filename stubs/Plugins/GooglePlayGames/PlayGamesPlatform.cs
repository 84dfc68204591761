// Stands in for Google Play Games' PlayGamesPlatform (as Social.Active): sign-in needs the network; the service keeps
// the best score reported to each leaderboard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        // The service's boards outlive any one run of the game.
        private static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        private readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        // Makes the platform Social.Active; a platform already active stays (and stays signed in).
        public static PlayGamesPlatform Activate()
        {
            if (instance == null || Social.Active != instance) {
                instance = new PlayGamesPlatform();
                Social.Active = instance;
            }
            return instance;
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

        public void ShowLeaderboardUI()
        {
            if (user.authenticated)
                Debug.Log("[social] leaderboards: " + (best.Count == 0 ? "no scores" : string.Join(", ", best.Select(kv => kv.Key + " best " + kv.Value))));
            else
                Debug.Log("[social] leaderboards not shown: not signed in");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            long kept;
            if (!user.authenticated)
                Debug.Log("[social] leaderboard " + leaderboardId + " not shown: not signed in");
            else
                Debug.Log("[social] leaderboard " + leaderboardId + (best.TryGetValue(leaderboardId ?? "", out kept) ? ", best " + kept : ", no score yet"));
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) {
                    authenticated = Application.internetReachability != NetworkReachability.NotReachable;
                    Debug.Log(authenticated ? "[social] signed in" : "[social] sign-in failed");
                }
                if (callback != null)
                    callback(authenticated);
            }
        }
    }
}
