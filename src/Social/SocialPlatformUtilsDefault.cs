/*
 * No-op implementation. Every method does nothing and Authenticated always reports false.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Belsavel.Social
{
	public class SocialPlatformUtilsDefault : SocialPlatformUtils {

		public SocialPlatformUtilsDefault() {}
		
		override public void Initialize()
		{}

		/// <summary>
		/// The callback is never invoked here, or in ReportScore and UnlockAchievement, so callers
		/// must not wait on it.
		/// </summary>
		override public void Authenticate(Action<bool> callback)
		{}
		
		override public bool Authenticated()
		{
			return false;
		}
		
		override public void ShowLeaderboardUI(string leaderboardName)
		{}

        override public void ReportScore(long highScore, string leaderboardName, Action<bool> callback)
		{}

		override public void UnlockAchievement(string achievementName, Action<bool> callback)
		{}

		override public void ShowAchievementUI()
		{}

        override public void SignOut()
        {}
	}
}
