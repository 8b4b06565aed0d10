// Unity engine stand-in: UnityEngine.Social, the engine's calls to the active social platform (scores, achievements).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// The active social platform, with no player signed in: reports answer false at once and screens
	/// do not open. Every call is recorded in <see cref="Recorded"/> (in order, e.g. "Authenticate",
	/// "ReportScore 120 LEADERBOARD", "ReportProgress ACHIEVEMENT 100", "ShowAchievementsUI") for a test to
	/// read or clear.
	/// </summary>
	public static class Social
	{
		static readonly LocalUser _localUser = new LocalUser();

		public static readonly List<string> Recorded = new List<string>();

		public static ILocalUser localUser { get { return _localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Recorded.Add("ReportScore " + score + " " + board);
			if (callback != null) callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Recorded.Add("ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(false);
		}

		public static void ShowAchievementsUI()
		{
			Recorded.Add("ShowAchievementsUI");
		}
	}
}
