// Stands in for the Facebook, Google Play Games and Google Play services (Android) types that the plugin fragments
// in src/Facebook, src/GooglePlayGames and src/Com declare against: names only, with the members those files use.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public class AccessToken { }
    internal class ResultContainer { }
    internal interface IFacebookResultHandler { }
    internal interface IFacebookCallbackHandler { }
}

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient { }
    public class PlayGamesClientConfiguration { }
    public class PlayerStats { }
    public enum CommonStatusCodes { }
    public enum ResponseStatus { }
    internal class DummyClient : IPlayGamesClient { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.OurUtils
{
    public class Logger
    {
        public static void d(string msg)
        {
            if (PlayGamesPlatform.DebugLogEnabled)
                Debug.Log("[Play Games] " + msg);
        }
    }
}

namespace GooglePlayGames.Native
{
    internal class NativeClient : BasicApi.IPlayGamesClient
    {
        /// <summary>
        /// The body is empty, so both arguments are ignored and a null configuration is accepted.
        /// The plugin's client keeps the configuration and rejects null.
        /// </summary>
        internal NativeClient(BasicApi.PlayGamesClientConfiguration config, Android.AndroidClient clientImpl) { }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal class PlatformConfiguration { }
}

namespace GooglePlayGames.Android
{
    internal class AndroidClient { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
