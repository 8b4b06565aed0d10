/*
 * Android implementation backed by Google Play Games. Initialize builds a default client
 * configuration and activates Play Games as Unity's Social platform. Authentication, score
 * reporting and achievements then go through UnityEngine.Social, while leaderboard UI and sign-out
 * call PlayGamesPlatform.Instance directly.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Belsavel.Social
{
	public class SocialPlatformUtilsAndroid : SocialPlatformUtils {

		public SocialPlatformUtilsAndroid() {}

		override public void Initialize()
		{
			PlayGamesClientConfiguration.Builder configBuilder = new PlayGamesClientConfiguration.Builder();
			PlayGamesClientConfiguration config = configBuilder.Build();
			
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
		}

		override public void Authenticate(Action<bool> callback)
		{
            UnityEngine.Social.localUser.Authenticate(success => {
                // The null check lets callers pass no callback, in which case the result is
                // dropped.
                if (callback != null)
                {
                    callback(success);
                }
            });
		}
		
		override public bool Authenticated()
		{
			return UnityEngine.Social.localUser.authenticated;
		}
		
		override public void ShowLeaderboardUI(string leaderboardName)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardName);
		}

        override public void ReportScore(long highScore, string leaderboardName, Action<bool> callback)
		{
            // A null leaderboard name returns without reporting, so the callback is never invoked.
            if(leaderboardName == null){
                return;
            }

            UnityEngine.Social.ReportScore(highScore, leaderboardName, callback);
		}

		override public void UnlockAchievement(string achievementName, Action<bool> callback)
		{
            // A progress of 100 marks the achievement as fully complete.
            UnityEngine.Social.ReportProgress(achievementName, 100, callback);
		}

		override public void ShowAchievementUI()
		{
            UnityEngine.Social.ShowAchievementsUI();
		}

        override public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }
	}
}
