// Google Play Games plug-in stand-in: PlayGamesPlatform, the Play Games service on the device.
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	/// <summary>
	/// The Play Games service. No player is signed in to it on the stand-in's device, so its screens
	/// never open; every call is recorded in <see cref="Recorded"/> (in order, e.g. "Activate",
	/// "ShowLeaderboardUI LEADERBOARD", "SignOut") for a test to read or clear.
	/// </summary>
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();

		public static readonly List<string> Recorded = new List<string>();

		PlayGamesPlatform() { }

		public static PlayGamesPlatform Instance { get { return _instance; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Recorded.Add("InitializeInstance");
		}

		public static void Activate()
		{
			Recorded.Add("Activate");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Recorded.Add("ShowLeaderboardUI " + leaderboardId);
		}

		public void SignOut()
		{
			Recorded.Add("SignOut");
		}
	}
}
