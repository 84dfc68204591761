/*
 * Creates the Play Games client: a dummy in the editor, otherwise a native client over the Android
 * platform layer built from the given configuration.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Android;
using GooglePlayGames.Native;

namespace GooglePlayGames
{
	internal class PlayGamesClientFactory
	{
		internal static IPlayGamesClient GetPlatformPlayGamesClient (PlayGamesClientConfiguration config)
		{
			// Every editor run gets the dummy client, whatever the configuration.
			if (Application.isEditor)
			{
				GooglePlayGames.OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
				return new DummyClient();
			}
			GooglePlayGames.OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
			return new NativeClient(config, new AndroidClient());
		}
	}
}
