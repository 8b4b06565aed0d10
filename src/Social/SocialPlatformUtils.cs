/*
 * Abstract facade for sign-in, leaderboards and achievements, reached through a lazily created
 * singleton. Instance builds the Android implementation on first access and returns that same
 * object afterwards.
 */
using System;
using UnityEngine;

namespace Belsavel.Social
{
	public abstract class SocialPlatformUtils {

        private static SocialPlatformUtils _instance;

        public static SocialPlatformUtils Instance{
			get{
				if (_instance == null)
				{
					_instance = new SocialPlatformUtilsAndroid();
				}
				
				return _instance;
			}
		}

        /// <summary>
        /// In the Android version this activates Play Games as the Social platform that later calls
        /// go through, so call it first.
        /// </summary>
        public abstract void Initialize();
        public abstract void Authenticate(Action<bool> callback);
        public abstract bool Authenticated();
		public abstract void ShowLeaderboardUI(string leaderboardName);
		public abstract void ReportScore(long highScore, string leaderboardName, Action<bool> callback);		
        public abstract void UnlockAchievement(string achievementName, Action<bool> callback);
        public abstract void ShowAchievementUI();
        public abstract void SignOut();
	}
}
