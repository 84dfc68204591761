/*
 * Callback signature for reporting progress on an ID, which answers success through a bool
 * callback.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
