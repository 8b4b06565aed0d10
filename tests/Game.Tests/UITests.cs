/*
 * Exercises the game scene's views through the Player: HUD values from the server, message and
 * confirmation dialogs, the back key's quit prompt, toasts and the processing spinner, the queue
 * of background views, the server's notices and rate dialog, music and click sounds, floating text
 * and tapped reward pickups. Each test starts a board, and most first close the start views,
 * because the server's notices open at start and would stand in front of the views under test.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.DisplayNotice;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>The views of the game scene as the Player shows them: the HUD, dialogs, toasts, notices, sound and pickups.</summary>
	[Collection("Engine")]
	public class UITests
	{
		/// <summary>
		/// Unlike the other test classes, this prefix has no trailing slash, so each path adds its
		/// own.
		/// </summary>
		const string Hud = "MainCanvas/HUDRootView";

		[Fact]
		public void TheHudShowsTheServersCashGemsLevelAndXpAndItsButtonsOpenTheirScreens()
		{
			using (Session session = StartBoard())
			{
				Assert.Equal("500", Text(Hud + "/CoinButton/Amount"));
				Assert.Equal("25", Text(Hud + "/GemButton/Amount"));
				Assert.Equal("3", Text(Hud + "/ExpButton/Level"));
				Assert.Equal("40", Text(Hud + "/ExpButton/Experience"));
				// Level 3 runs from 30 to 60 XP in the server's level schedule.
				Assert.Equal(1f / 3f, Player.Screen.Find(Hud + "/ExpButton/ExpBar").GetComponent<Slider>().value, 3);

				CloseStartViews(session);
				Click(session, Hud + "/SettingsButton");
				Assert.True(Shown("MainCanvas/SettingsDialog"));
			}
		}

		[Fact]
		public void MessageAndConfirmationDialogsAnswerTheirButtonsAndTheBackKeyOnTheHudAsksBeforeQuitting()
		{
			using (Session session = StartBoard())
			{
				CloseStartViews(session);
				string answer = null;
				// The two callbacks record which button was pressed; Cancel runs the second.
				MessageViewController.Present(new MessageViewController("Oven", "Bake now?", "MessageDialog", "Bake", "Wait",
					() => answer = "yes", () => answer = "no"), ViewPresentation.Immediate);
				session.Wait(0.5f);
				Assert.Equal("Bake now?", Text("MainCanvas/MessageDialog/Message"));
				Assert.Equal("Wait", Text("MainCanvas/MessageDialog/CancelButton/Label"));
				Click(session, "MainCanvas/MessageDialog/CancelButton");
				Assert.Equal("no", answer);
				Assert.False(Shown("MainCanvas/MessageDialog"));

				// Yes runs confirmPositive and closes the dialog.
				GenericConfirmationViewController.Present(new GenericConfirmationViewController
				{
					dialogName = "GenericConfirmationDialog", confirmPositive = () => answer = "sure", confirmNegative = () => { }
				});
				session.Wait(0.5f);
				Click(session, "MainCanvas/GenericConfirmationDialog/YesButton");
				Assert.Equal("sure", answer);
				Assert.False(Shown("MainCanvas/GenericConfirmationDialog"));

				// Back on the bare HUD asks before quitting; Back again only closes that prompt,
				// and the game quits only when the prompt's OK button is pressed.
				Back(session);
				Assert.Equal("Do you REALLY want to quit?", Text("MainCanvas/MessageDialog/Message"));
				Back(session);
				Assert.False(Shown("MainCanvas/MessageDialog"));
				Assert.False(session.HasQuit);
				Back(session);
				Click(session, "MainCanvas/MessageDialog/OkButton");
				Assert.True(session.HasQuit);
			}
		}

		[Fact]
		public void TheToastClosesItselfAfterItsDelayAndTheSpinnerStaysUntilDismissed()
		{
			using (Session session = StartBoard())
			{
				CloseStartViews(session);
				MessageSliderViewController.Present(new MessageSliderViewController("Gift sent!", null), ViewPresentation.Immediate);
				session.Wait(0.5f);
				Assert.Equal("Gift sent!", Text("MainCanvas/MessageSlider/Message"));
				// The toast closes by itself within three seconds.
				session.Wait(3);
				Assert.False(Shown("MainCanvas/MessageSlider"));

				ProcessingViewController.Present(new ProcessingViewController(), ViewPresentation.Immediate);
				session.Wait(0.5f);
				// The spinner ignores the back key: it stays open with no quit prompt and closes
				// only through Dismiss, after which nothing is presented.
				Back(session);
				session.Wait(3);
				Assert.True(Shown("MainCanvas/ProcessingViewDialog"));
				Assert.False(Shown("MainCanvas/MessageDialog"));
				ProcessingViewController.Dismiss();
				session.Wait(0.5f);
				Assert.False(Shown("MainCanvas/ProcessingViewDialog"));
				Assert.False(ViewPresentationManager.Instance.IsPresenting());
			}
		}

		[Fact]
		public void BackgroundViewsWaitForTheImmediateOnesAndShowOneAtATimeByPriority()
		{
			using (Session session = StartBoard())
			{
				CloseStartViews(session);
				// The immediate message shows at once; the two background views wait behind it.
				Message("Now", ViewPresentation.Immediate);
				Message("Later", ViewPresentation.Background);
				var notice = new MandatoryNoticeViewController();
				notice.SetNoticeMessage(new MandatoryNoticeMessage { headerText = "Notice" });
				notice.Present(ViewPresentation.Background);
				session.Wait(0.5f);
				Assert.Equal("Now", Text("MainCanvas/MessageDialog/Header"));
				Assert.False(Shown("MainCanvas/MandatoryNoticeDialog"));

				// Notices come before other views, though this one was queued last.
				Click(session, "MainCanvas/MessageDialog/OkButton");
				Assert.False(Shown("MainCanvas/MessageDialog"));
				Assert.Equal("Notice", Text("MainCanvas/MandatoryNoticeDialog/Header"));
				Click(session, "MainCanvas/MandatoryNoticeDialog/OkButton");
				Assert.Equal("Later", Text("MainCanvas/MessageDialog/Header"));
			}
		}

		[Fact]
		public void TheServersNoticesShowOneAfterTheOtherAndRateOpensTheStorePage()
		{
			using (Session session = StartBoard())
			{
				Assert.Equal("Bake-off weekend!", Text("MainCanvas/MandatoryNoticeDialog/Header"));
				Assert.Equal("Let's bake", Text("MainCanvas/MandatoryNoticeDialog/OkButton/Label"));
				Assert.False(Shown("MainCanvas/RateThisGameDialog"));
				Click(session, "MainCanvas/MandatoryNoticeDialog/OkButton");
				Assert.False(Shown("MainCanvas/MandatoryNoticeDialog"));

				Assert.Equal("Enjoying the bakery?", Text("MainCanvas/RateThisGameDialog/Header"));
				Click(session, "MainCanvas/RateThisGameDialog/RateButton");
				// Rate opens the game's store page, the only URL opened in this session.
				Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.belsavel.bakery" }, Application.OpenedUrls);
				Assert.False(Shown("MainCanvas/RateThisGameDialog"));
			}
		}

		[Fact]
		public void TheMusicPlaysFromTheStartButtonsClickAndTheSettingsSilenceTheMusic()
		{
			using (Session session = StartBoard())
			{
				// The music source is already playing the background clip at full volume when the
				// board starts.
				AudioSource music = Player.Screen.Find("AudioController/music_source").GetComponent<AudioSource>();
				Assert.True(music.isPlaying);
				Assert.Equal("B2bg", music.clip.name);
				Assert.Equal(1f, music.volume);

				CloseStartViews(session);
				// The first click needs a frame before its sound is playing.
				Player.Screen.Click(Hud + "/ExpButton");
				session.Frames(1);
				Assert.True(ClickSound().isPlaying);
				session.Wait(2);
				// The click sound is kept from the first click (under its name with ".wav"), so the second plays at once.
				Player.Screen.Click(Hud + "/ExpButton");
				Assert.True(ClickSound().isPlaying);

				Click(session, Hud + "/SettingsButton");
				Player.Screen.Toggle("MainCanvas/SettingsDialog/MusicToggle", false);
				// Turning music off in settings silences the same source at once.
				Assert.Equal(0f, music.volume);
			}
		}

		[Fact]
		public void FloatingTextFollowsItsObjectAndATappedPickupGivesItsReward()
		{
			using (Session session = StartBoard())
			{
				CloseStartViews(session);
				var oven = new GameObject("Oven");
				// The floating text tracks the oven's transform each frame, so moving the oven
				// moves the text, and it removes itself within 1.5 seconds.
				FollowFloatingTextViewController.Present(new FollowFloatingTextViewController("FloatingText", oven.transform, "Ready!"));
				session.Wait(0.5f);
				Transform text = Player.Screen.Find("MainCanvas/FloatingText");
				Assert.Equal("Ready!", Text("MainCanvas/FloatingText/Rise/Text"));
				Vector3 before = text.position;
				oven.transform.position += new Vector3(3, 0, 0);
				session.Frames(1);
				Assert.NotEqual(before, text.position);
				session.Wait(1.5f);
				Assert.False(Shown("MainCanvas/FloatingText"));

				// The pickup shows at the oven; tapping it adds 50 to the 500 cash, updates the
				// HUD to 550, raises "+50" as floating text and removes the pickup.
				InteractiveRewardManager.Instance.Show(new RewardDescriptor { Cash = 50 }, oven);
				session.Wait(0.5f);
				Click(session, "MainCanvas/Doober");
				Assert.Equal(550, UserInfo.Instance.Cash);
				Assert.Equal("550", Text(Hud + "/CoinButton/Amount"));
				Assert.Equal("+50", Text("MainCanvas/FloatingText/Rise/Text"));
				Assert.False(Shown("MainCanvas/Doober"));
			}
		}

		static void Message(string header, ViewPresentation presentation)
		{
			MessageViewController.Present(new MessageViewController(header), presentation);
		}

		static void Back(Session session)
		{
			// Escape acts as the back key; the wait lets the views react.
			Input.SimulateKeyDown(KeyCode.Escape);
			session.Wait(0.5f);
		}

		/// <summary>The latest source of the button click sound.</summary>
		static AudioSource ClickSound()
		{
			// Last picks the newest source with the click name when there is more than one.
			return Player.Screen.Find("AudioController").GetComponentsInChildren<AudioSource>().Last(s => s.name == "source_sfx_button_click");
		}
	}
}
