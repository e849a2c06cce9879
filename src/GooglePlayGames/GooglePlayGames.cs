/*
 * Delegate for reporting progress on an id, with a success callback.
 */
using System;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress,
		System.Action<bool> callback);
}
