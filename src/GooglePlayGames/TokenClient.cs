/*
 * Internal token contract that gets the email either directly or through a status callback,
 * returns the access token, requests an ID token and sets a rationale.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();

		void GetEmail(Action<CommonStatusCodes, string> callback);

		string GetAccessToken();

		void GetIdToken(string serverClientId, Action<string> idTokenCallback);

		void SetRationale(string rationale);
	}
}
