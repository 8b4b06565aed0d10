/*
 * Tests that drive the game's settings, help, Facebook sign-in, social and neighbor screens, and
 * Google Play Games calls by clicking, toggling and typing at UI paths under MainCanvas through
 * Player.Screen. Each test opens a Session with Start, which clears the login failure and login
 * user on SoomlaProfileStandIn, and later steps set those static fields to choose how the next
 * Facebook login ends. Dispose clears them again, and the one test that lowers
 * NeighborAddFriendsViewController.FBRequestLimit restores it in a finally block. The xUnit
 * Collection attribute keeps these tests from running in parallel with others in the same
 * collection, since all of them share this static state.
 */
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game;
using Belsavel.Social;
using Belsavel.UI;
using GooglePlayGames;
using Soomla.Profile;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>Settings, help, Facebook sign-in, the social screens and Google Play Games, driven as the Player does.</summary>
	[Collection("Engine")]
	public class SocialTests : System.IDisposable
	{
		/// <summary>
		/// Root of every UI path. Label and ToggleAt add it themselves, so paths given to them
		/// leave it out, while Press, Shown and Player.Screen calls take the full path.
		/// </summary>
		const string Canvas = "MainCanvas/";
		const string Hud = Canvas + "HUDRootView/";

		/// <summary>Leaves the device's Facebook account as the start has it (none), signed out, for the next test.</summary>
		public void Dispose()
		{
			// xUnit builds a new instance for each test and disposes it afterwards, so clearing
			// both static fields here keeps a failure or user set by one test out of the next.
			SoomlaProfileStandIn.LoginFailure = null;
			SoomlaProfileStandIn.LoginUser = null;
		}

		[Fact]
		public void SettingsSaveSoundAtOnceAndNotificationsOnCloseAndHelpOpensItsPages()
		{
			using (Session session = Start())
			{
				Press(session, Hud + "SettingsButton");
				Assert.Equal("Support ID: " + AppUserInfo.Instance.UserInfo.mobId, Label("SettingsDialog/SupportId"));
				Assert.Equal(string.Format(Belsavel.Game.AppSharedStrings.AppVersionFormat, Belsavel.Core.Initialization.AppConfig.Instance.Version), Label("SettingsDialog/Version"));
				Assert.Equal("FB Connect", Label("SettingsDialog/FBConnectButton/Label"));

				// Music is checked straight after the toggle (saved at once, music volume 0), but
				// notifications still read enabled until the dialog closes.
				Player.Screen.Toggle(Canvas + "SettingsDialog/MusicToggle", false);
				Player.Screen.Toggle(Canvas + "SettingsDialog/NotificationToggle", false);
				Assert.False(UserInfo.Instance.MusicSoundEnabled);
				Assert.Equal(0f, AudioController.Instance.MasterVolumeMusic);
				Assert.True(UserInfo.Instance.AllLocalNotificationEnabled);

				Press(session, Canvas + "SettingsDialog/HelpButton");
				Player.Screen.Click(Canvas + "HelpDialog/TermsButton");
				Player.Screen.Click(Canvas + "HelpDialog/PrivacyButton");
				// Skip(Count - 2) keeps only the last two opened URLs, so earlier opens do not
				// matter, and their order must match the click order: terms, then privacy.
				Assert.Equal(new[] { "http://www.publisher.example/terms", "http://www.publisher.example/privacy" }, Application.OpenedUrls.Skip(Application.OpenedUrls.Count - 2));
				Press(session, Canvas + "HelpDialog/CloseButton");
				Press(session, Canvas + "SettingsDialog/CloseButton");
				Assert.False(UserInfo.Instance.AllLocalNotificationEnabled);
				Assert.False(Shown(Canvas + "SettingsDialog"));

				// Sent events are read only after Flush.
				Flush(session);
				Assert.False(SentEvents<SoundSettingsChangeEventMessage>(session).Last().soundSettings.isMusicSoundEnabled);
				// Single asserts that exactly one notification event was sent, in keeping with
				// that setting being saved once, on close.
				Assert.False(SentEvents<NotificationSettingsChangeEventMessage>(session).Single().notificationSettings.isAllLocalNotificationEnabled);
			}
		}

		[Fact]
		public void FacebookLoginIsCancelledByDefaultFailsWithItsDialogThenSignsInForTheGemsAndSettingsSignsOut()
		{
			using (Session session = Start())
			{
				// While signed out, the quick-serve button opens the Facebook login dialog, which
				// shows the reward.
				Press(session, Hud + "QuickServeButton");
				Assert.Equal("x20", Label("FBLoginDialog/Reward/Amount"));

				Press(session, Canvas + "FBLoginDialog/LoginButton");
				Assert.True(Shown(Canvas + "FBLoginProcessingDialog"));
				// With no login user and no failure set, the login ends as a cancel after 1.5
				// seconds: the spinner closes, no failure dialog shows and the login dialog stays.
				session.Wait(1.5f);
				Assert.False(Shown(Canvas + "FBLoginProcessingDialog"));
				Assert.False(Shown(Canvas + "FBLoginFailedDialog"));
				Assert.True(Shown(Canvas + "FBLoginDialog"));
				Assert.False(FacebookHelper.Instance.IsConnected);

				// A failure text makes the next login end in the failed dialog.
				SoomlaProfileStandIn.LoginFailure = "Network error";
				Press(session, Canvas + "FBLoginDialog/LoginButton");
				session.Wait(1.5f);
				Press(session, Canvas + "FBLoginFailedDialog/CloseButton");
				Assert.False(Shown(Canvas + "FBLoginFailedDialog"));

				SoomlaProfileStandIn.LoginFailure = null;
				SoomlaProfileStandIn.LoginUser = SoomlaProfileStandIn.SettingsUser;
				Press(session, Canvas + "FBLoginDialog/LoginButton");
				session.Wait(1.5f);
				Assert.True(FacebookHelper.Instance.IsConnected);
				Assert.False(Shown(Canvas + "FBLoginProcessingDialog"));
				Assert.False(Shown(Canvas + "FBLoginDialog"));
				Player.Screen.Click(Canvas + "FBLoginRewardDialog/CloseButton");
				// A second click on the same button straight after the first makes
				// Player.Screen.Click throw ArgumentException, and the dialog is gone only after
				// the 3-second wait.
				Assert.Throws<System.ArgumentException>(() => Player.Screen.Click(Canvas + "FBLoginRewardDialog/CloseButton"));
				session.Wait(3);
				Assert.False(Shown(Canvas + "FBLoginRewardDialog"));
				Assert.Equal("45", Text(Hud + "GemButton/Amount"));

				Press(session, Hud + "SettingsButton");
				Assert.Equal("FB Logout", Label("SettingsDialog/FBConnectButton/Label"));
				// The same button reads "FB Logout" while connected, and pressing it signs out and
				// turns the label back.
				Press(session, Canvas + "SettingsDialog/FBConnectButton");
				Assert.False(FacebookHelper.Instance.IsConnected);
				Assert.Equal("FB Connect", Label("SettingsDialog/FBConnectButton/Label"));
			}
		}

		[Fact]
		public void AFailedLoginFromSettingsClosesTheSpinnerAndLeavesThePlayerSignedOut()
		{
			using (Session session = Start())
			{
				SoomlaProfileStandIn.LoginUser = SoomlaProfileStandIn.SettingsUser;
				// The failure and the user are both set, and the failure decides the result: the
				// spinner closes and the player stays signed out.
				SoomlaProfileStandIn.LoginFailure = "Network error";
				Press(session, Hud + "SettingsButton");
				Press(session, Canvas + "SettingsDialog/FBConnectButton");
				Assert.True(Shown(Canvas + "FBLoginProcessingDialog"));
				session.Wait(1.5f);
				Assert.False(Shown(Canvas + "FBLoginProcessingDialog"));
				Assert.False(FacebookHelper.Instance.IsConnected);
				Assert.Equal("FB Connect", Label("SettingsDialog/FBConnectButton/Label"));
			}
		}

		[Fact]
		public void TheSocialPanelListsGiftsRequestsAndFriendsAndItsHeaderActsOnTheSelection()
		{
			using (Session session = Start())
			{
				// Once signed in, the quick-serve button opens the social dialog instead of the
				// login dialog.
				SignIn(session);
				Press(session, Hud + "QuickServeButton");
				session.Wait(0.5f);
				// Rows as the asserts use them: 0 is the gifts header (SelectAll and Button), 1
				// holds gift cells, 4 request cells, 5 the friends header, 6 the search row, 7 and
				// 8 friend cells, two to a row.
				const string list = "SocialDialog/Gifts/List/";
				Assert.Equal("Ben Miller", Label(list + "1/Cell1/SocialCurrencyGiftCell(Clone)/FriendName"));
				Assert.Equal("x3", Label(list + "1/Cell2/SocialCurrencyGiftCell(Clone)/Amount"));
				Assert.Equal("Ann Baker", Label(list + "4/Cell1/SocialCurrencyRequestCell(Clone)/FriendName"));
				Assert.Equal("Search friends", Label(list + "6/Label"));
				Assert.Equal(new[] { "Rosa Flores", "Tom Miller", "Ana Costa", "Lee Chen" },
					new[] { "7/Cell1", "7/Cell2", "8/Cell1", "8/Cell2" }.Select(cell => Label(list + cell + "/SocialAddFriendCell(Clone)/FriendName")));
				Assert.True(ToggleAt(list + "0/SelectAll").isOn);

				// Unchecking one gift clears the header's SelectAll, and the header button then
				// acts on the gifts still selected, which the message reports as two.
				Player.Screen.Toggle(Canvas + list + "1/Cell1/SocialCurrencyGiftCell(Clone)/Selection", false);
				Assert.False(ToggleAt(list + "0/SelectAll").isOn);
				Press(session, Canvas + list + "0/Button");
				Assert.Equal("2 gifts accepted and returned", Label("MessageSlider/Message"));

				// Unchecking the friends header's SelectAll deselects the friend cells, and its
				// button with nothing selected shows a prompt instead of sending.
				Player.Screen.Toggle(Canvas + list + "5/SelectAll", false);
				session.Wait(0.5f);
				Assert.False(ToggleAt(list + "8/Cell2/SocialAddFriendCell(Clone)/Selection").isOn);
				Press(session, Canvas + list + "5/Button");
				Assert.Equal("Tap the boxes to select friends!", Label("MessageDialog/Message"));
				Press(session, Canvas + "MessageDialog/OkButton");
				Player.Screen.Toggle(Canvas + list + "5/SelectAll", true);
				session.Wait(0.5f);
				Assert.True(ToggleAt(list + "8/Cell2/SocialAddFriendCell(Clone)/Selection").isOn);
			}
		}

		[Fact]
		public void TheSearchRowOpensAddFriendsWithItsFilterAndSelectionCap()
		{
			// FBRequestLimit is static, so it is saved here and restored in finally even when an
			// assert fails.
			int limit = NeighborAddFriendsViewController.FBRequestLimit;
			NeighborAddFriendsViewController.FBRequestLimit = 3;
			try
			{
				using (Session session = Start())
				{
					SignIn(session);
					Press(session, Hud + "QuickServeButton");
					session.Wait(0.5f);
					// Pressing the search row (row 6) replaces the social dialog with the
					// add-friends dialog.
					Press(session, Canvas + "SocialDialog/Gifts/List/6");
					Assert.False(Shown(Canvas + "SocialDialog"));
					const string friends = "NeighborAddDialog/Friends/";
					Assert.Equal("Select Friends", Label("NeighborAddDialog/Header"));
					// With a cap of 3, only the first three of the four friends start selected.
					Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => ToggleAt(friends + "List/" + i + "/Selection").isOn));

					// Selecting the fourth goes over the cap and shows a message, and SelectAll
					// turned off then on again still selects only the first three.
					Player.Screen.Toggle(Canvas + friends + "List/3/Selection", true);
					session.Wait(0.5f);
					Assert.Equal("Sorry, you can only select 3 Facebook friends at once.", Label("MessageDialog/Message"));
					Press(session, Canvas + "MessageDialog/OkButton");
					Player.Screen.Toggle(Canvas + friends + "SelectAll", false);
					Player.Screen.Toggle(Canvas + friends + "SelectAll", true);
					Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => ToggleAt(friends + "List/" + i + "/Selection").isOn));

					// The filter keeps names containing "o": Rosa Flores, Tom Miller and Ana Costa
					// stay and Lee Chen drops out, so row 3 is hidden.
					Player.Screen.Type(Canvas + friends + "Search", "o");
					session.Wait(0.5f);
					Assert.Equal(new[] { "Rosa Flores", "Tom Miller", "Ana Costa" }, Enumerable.Range(0, 3).Select(i => Label(friends + "List/" + i + "/Name")));
					Assert.False(Shown(Canvas + friends + "List/3"));
					Press(session, Canvas + "NeighborAddDialog/CloseButton");
					Assert.False(Shown(Canvas + "NeighborAddDialog"));
				}
			}
			finally
			{
				NeighborAddFriendsViewController.FBRequestLimit = limit;
			}
		}

		[Fact]
		public void ComingSoonStarRatingHelpAndNeighborScreensCloseAndLetAQueuedBackgroundViewShow()
		{
			using (Session session = Start())
			{
				CloseStartViews(session);
				// Each entry pairs a HUD button with the dialog it opens, split at ':'.
				foreach (string screen in new[] { "NeighborButton:SocialComingSoonDialog", "StarRatingButton:5StarComingSoonDialog" })
				{
					string[] parts = screen.Split(':');
					Press(session, Hud + parts[0]);
					// A message presented in the background while a dialog is open is held until
					// that dialog closes.
					QueueBackgroundMessage(session);
					Assert.False(Shown(Canvas + "MessageDialog"));
					Press(session, Canvas + parts[1] + "/CloseButton");
					Assert.True(Shown(Canvas + "MessageDialog"));
					Press(session, Canvas + "MessageDialog/OkButton");
				}

				// Help, over the settings: the queued view waits for both to close.
				Press(session, Hud + "SettingsButton");
				Press(session, Canvas + "SettingsDialog/HelpButton");
				QueueBackgroundMessage(session);
				Press(session, Canvas + "HelpDialog/CloseButton");
				Assert.False(Shown(Canvas + "MessageDialog"));
				Press(session, Canvas + "SettingsDialog/CloseButton");
				Assert.True(Shown(Canvas + "MessageDialog"));
				Press(session, Canvas + "MessageDialog/OkButton");

				// The neighbors slider: signing in from its connect cell lists the friends who play.
				NeighborViewController.Present(new NeighborViewController(), ViewPresentation.Immediate);
				session.Wait(0.5f);
				SoomlaProfileStandIn.LoginUser = SoomlaProfileStandIn.SettingsUser;
				// While signed out, row 0 is the connect cell, and after the sign-in the same row
				// shows the first friend.
				Press(session, Canvas + "NeighborSlider/Neighbors/0");
				session.Wait(1.5f);
				Assert.False(Shown(Canvas + "FBLoginProcessingDialog"));
				Assert.Equal("Rosa", Label("NeighborSlider/Neighbors/0/Name"));
				Assert.Equal("Lee", Label("NeighborSlider/Neighbors/3/Name"));
				// Add Friends: the invitable friends can't be had, and a search then lists none without an error.
				Press(session, Canvas + "NeighborSlider/AddFriendsButton");
				Assert.True(Shown(Canvas + "NeighborAddDialog/ConnectionFailed"));
				int thrown = 0;
				// Counts exceptions logged while typing in the search box, and the handler is
				// removed right after so later logs do not count.
				System.Action<LogType, string> heard = (type, text) => { if (type == LogType.Exception) thrown++; };
				UnityEngine.Debug.LogReceived += heard;
				Player.Screen.Type(Canvas + "NeighborAddDialog/Friends/Search", "o");
				UnityEngine.Debug.LogReceived -= heard;
				Assert.Equal(0, thrown);
				Assert.False(Shown(Canvas + "NeighborAddDialog/Friends/List/0"));
				Press(session, Canvas + "NeighborAddDialog/CloseButton");
				// Queued while the slider is still open, so it shows only once the slider closes.
				QueueBackgroundMessage(session);
				Press(session, Canvas + "NeighborSlider/CloseButton");
				Assert.False(Shown(Canvas + "NeighborSlider"));
				Assert.True(Shown(Canvas + "MessageDialog"));
			}
		}

		[Fact]
		public void GooglePlayGamesCallsReachThePlatform()
		{
			using (Session session = Start())
			{
				// Both recorders are cleared so the asserts below see only this test's calls.
				PlayGamesPlatform.Recorded.Clear();
				UnityEngine.Social.Recorded.Clear();
				bool? signedIn = null;
				SocialPlatformUtils utils = SocialPlatformUtils.Instance;
				utils.Initialize();
				utils.Authenticate(success => signedIn = success);
				utils.ReportScore(1200, "leaderboard_coins", null);
				utils.UnlockAchievement("achievement_first_cake", null);
				utils.ShowLeaderboardUI("leaderboard_coins");
				utils.ShowAchievementUI();
				utils.SignOut();

				// Value throws if signedIn is still null, so this also proves the callback ran
				// before this line, and ran with false.
				Assert.False(signedIn.Value);
				Assert.False(utils.Authenticated());
				// The calls split between two recorders: initialize, activate, the leaderboard UI
				// and sign-out go to PlayGamesPlatform, and authentication, score, achievement (as
				// progress 100) and the achievements UI go to UnityEngine.Social.
				Assert.Equal(new[] { "InitializeInstance", "Activate", "ShowLeaderboardUI leaderboard_coins", "SignOut" }, PlayGamesPlatform.Recorded);
				Assert.Equal(new[] { "Authenticate", "ReportScore 1200 leaderboard_coins", "ReportProgress achievement_first_cake 100", "ShowAchievementsUI" }, UnityEngine.Social.Recorded);
			}
		}

		/// <summary>A new start in the game scene, signed out of Facebook with the stand-in's account unset.</summary>
		static Session Start()
		{
			// Cleared before StartBoard so the session starts signed out and a login cancels
			// unless a test sets these fields.
			SoomlaProfileStandIn.LoginFailure = null;
			SoomlaProfileStandIn.LoginUser = null;
			return StartBoard();
		}

		/// <summary>Signs in to Facebook as the stand-in's user, as the HUD's login dialog does.</summary>
		static void SignIn(Session session)
		{
			// With SettingsUser set and no failure, the login succeeds within the 1.5-second wait.
			SoomlaProfileStandIn.LoginUser = SoomlaProfileStandIn.SettingsUser;
			Press(session, Hud + "QuickServeButton");
			Press(session, Canvas + "FBLoginDialog/LoginButton");
			session.Wait(1.5f);
			Assert.True(FacebookHelper.Instance.IsConnected);
		}

		static void QueueBackgroundMessage(Session session)
		{
			// The 0.5-second wait gives the queue time to take the view before the test goes on.
			MessageViewController.Present(new MessageViewController("Queued", "A background message"), ViewPresentation.Background);
			session.Wait(0.5f);
		}

		/// <summary>Sends the queued change events to the server, as going to the background does.</summary>
		static void Flush(Session session)
		{
			// Pausing followed by one frame is what sends the queued change events.
			session.Pause(true);
			session.Frames(1);
		}

		/// <summary>
		/// Reads the Text component's string at a path under MainCanvas.
		/// </summary>
		static string Label(string path) { return Player.Screen.Find(Canvas + path).GetComponent<Text>().text; }

		/// <summary>
		/// Returns the Toggle component at a path under MainCanvas, so tests can read isOn.
		/// </summary>
		static Toggle ToggleAt(string path) { return Player.Screen.Find(Canvas + path).GetComponent<Toggle>(); }
	}
}
