// Stands in for the Heyzap ads plugin (HeyzapAds, HZInterstitialAd, HZIncentivizedAd, HZBannerAd): ads are fetched
// while the network is reachable, shown as log lines, and end on a later frame.
using System;
using System.Collections;
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        /// <summary>
        /// The publisher id and options are ignored here, while the plugin starts its SDK with
        /// them.
        /// </summary>
        public static void Start(string publisherId, int options)
        {
            HZInterstitialAd.ad.Reset();
            HZIncentivizedAd.ad.Reset();
            HZBannerAd.Reset();
            Debug.Log("[ads] started");
        }
    }

    // One full-screen ad kind: Fetch makes one ad available, Show plays it and it ends on a later frame.
    internal class HZFullScreenAd
    {
        private readonly string kind, endState;
        private bool available, playing;
        public Action<string, string> listener;

        public HZFullScreenAd(string kind, string endState)
        {
            this.kind = kind;
            this.endState = endState;
        }

        public void Reset()
        {
            available = playing = false;
            listener = null;
        }

        private void Report(string state)
        {
            if (listener != null)
                listener(state, "");
        }

        public void Fetch()
        {
            if (available)
                return;
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log("[ads] " + kind + " fetch failed: no network");
                Report("fetch_failed");
                return;
            }
            // A fetch here succeeds at once whenever the network is reachable, with no request
            // made. The plugin reports availability only after its request completes.
            available = true;
            Debug.Log("[ads] " + kind + " fetched");
            Report("available");
        }

        public bool IsAvailable()
        {
            return available && !playing;
        }

        public void Show()
        {
            if (!IsAvailable()) {
                Debug.Log("[ads] " + kind + " not available");
                Report("failed");
                return;
            }
            available = false;
            playing = true;
            Debug.Log("[ads] " + kind + " shown");
            Report("show");
            // The ad closes by itself on the next frame, while a plugin ad stays until the user
            // dismisses it.
            HZRunner.NextFrame(End);
        }

        private void End()
        {
            if (!playing)
                return;
            playing = false;
            Debug.Log("[ads] " + kind + " closed");
            Report(endState);
        }
    }

    // Hidden object kept across scenes whose coroutines end the ads on a later frame.
    internal class HZRunner : MonoBehaviour
    {
        private static HZRunner runner;

        public static void NextFrame(Action action)
        {
            if (runner == null) {
                GameObject go = new GameObject("HeyzapStandIn");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<HZRunner>();
            }
            runner.StartCoroutine(runner.Later(action));
        }

        private IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }

    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static readonly HZFullScreenAd ad = new HZFullScreenAd("interstitial", "hide");

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            ad.listener = listener == null ? null : new Action<string, string>(listener);
        }

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show(); }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        internal static readonly HZFullScreenAd ad = new HZFullScreenAd("rewarded video", "incentivized_result_complete");

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            ad.listener = listener == null ? null : new Action<string, string>(listener);
        }

        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.IsAvailable(); }
        public static void Show() { ad.Show(); }
    }

    public class HZBannerShowOptions
    {
        public string Position = "bottom";
    }

    public class HZBannerAd
    {
        // Whether a banner is on screen, and where ("top" or "bottom").
        public static bool showing { get; private set; }
        private static string position;

        internal static void Reset()
        {
            showing = false;
            position = null;
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            string at = options != null && !string.IsNullOrEmpty(options.Position) ? options.Position : "bottom";
            if (showing && at == position)
                return;
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                Debug.Log("[ads] banner failed: no network");
                return;
            }
            // No banner is drawn here; only the showing flag and position change, while the plugin
            // puts a banner view on screen.
            showing = true;
            position = at;
            Debug.Log("[ads] banner shown at " + at);
        }

        public static void Hide()
        {
            if (!showing)
                return;
            showing = false;
            Debug.Log("[ads] banner hidden");
        }

        public static void Destroy()
        {
            Hide();
            position = null;
        }
    }
}
