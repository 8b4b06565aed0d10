using System;
using System.Linq;
using Belsavel.Audio;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.DisplayNotice;
using Belsavel.Rewards;
using Belsavel.UI;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The views of the game scene as the Player shows them: the HUD, dialogs, toasts, notices, sound and pickups.</summary>
	[Collection("Engine")]
	public class UITests
	{
		const string Hud = "MainCanvas/HUDRootView";

		[Fact]
		public void TheHudShowsTheServersCashGemsLevelAndXpAndItsButtonsOpenTheirScreens()
		{
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				Assert.Equal("500", Label(Hud + "/CoinButton/Amount"));
				Assert.Equal("25", Label(Hud + "/GemButton/Amount"));
				Assert.Equal("3", Label(Hud + "/ExpButton/Level"));
				Assert.Equal("40", Label(Hud + "/ExpButton/Experience"));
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
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				CloseStartViews(session);
				string answer = null;
				MessageViewController.Present(new MessageViewController("Oven", "Bake now?", "MessageDialog", "Bake", "Wait",
					() => answer = "yes", () => answer = "no"), ViewPresentation.Immediate);
				session.Wait(0.5f);
				Assert.Equal("Bake now?", Label("MainCanvas/MessageDialog/Message"));
				Assert.Equal("Wait", Label("MainCanvas/MessageDialog/CancelButton/Label"));
				Click(session, "MainCanvas/MessageDialog/CancelButton");
				Assert.Equal("no", answer);
				Assert.False(Shown("MainCanvas/MessageDialog"));

				GenericConfirmationViewController.Present(new GenericConfirmationViewController
				{
					dialogName = "GenericConfirmationDialog", confirmPositive = () => answer = "sure", confirmNegative = () => { }
				});
				session.Wait(0.5f);
				Click(session, "MainCanvas/GenericConfirmationDialog/YesButton");
				Assert.Equal("sure", answer);
				Assert.False(Shown("MainCanvas/GenericConfirmationDialog"));

				Back(session);
				Assert.Equal("Do you REALLY want to quit?", Label("MainCanvas/MessageDialog/Message"));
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
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				CloseStartViews(session);
				MessageSliderViewController.Present(new MessageSliderViewController("Gift sent!", null), ViewPresentation.Immediate);
				session.Wait(0.5f);
				Assert.Equal("Gift sent!", Label("MainCanvas/MessageSlider/Message"));
				session.Wait(3);
				Assert.False(Shown("MainCanvas/MessageSlider"));

				ProcessingViewController.Present(new ProcessingViewController(), ViewPresentation.Immediate);
				session.Wait(0.5f);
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
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				CloseStartViews(session);
				Message("Now", ViewPresentation.Immediate);
				Message("Later", ViewPresentation.Background);
				var notice = new MandatoryNoticeViewController();
				notice.SetNoticeMessage(new MandatoryNoticeMessage { headerText = "Notice" });
				notice.Present(ViewPresentation.Background);
				session.Wait(0.5f);
				Assert.Equal("Now", Label("MainCanvas/MessageDialog/Header"));
				Assert.False(Shown("MainCanvas/MandatoryNoticeDialog"));

				// Notices come before other views, though this one was queued last.
				Click(session, "MainCanvas/MessageDialog/OkButton");
				Assert.False(Shown("MainCanvas/MessageDialog"));
				Assert.Equal("Notice", Label("MainCanvas/MandatoryNoticeDialog/Header"));
				Click(session, "MainCanvas/MandatoryNoticeDialog/OkButton");
				Assert.Equal("Later", Label("MainCanvas/MessageDialog/Header"));
			}
		}

		[Fact]
		public void TheServersNoticesShowOneAfterTheOtherAndRateOpensTheStorePage()
		{
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				Assert.Equal("Bake-off weekend!", Label("MainCanvas/MandatoryNoticeDialog/Header"));
				Assert.Equal("Let's bake", Label("MainCanvas/MandatoryNoticeDialog/OkButton/Label"));
				Assert.False(Shown("MainCanvas/RateThisGameDialog"));
				Click(session, "MainCanvas/MandatoryNoticeDialog/OkButton");
				Assert.False(Shown("MainCanvas/MandatoryNoticeDialog"));

				Assert.Equal("Enjoying the bakery?", Label("MainCanvas/RateThisGameDialog/Header"));
				Click(session, "MainCanvas/RateThisGameDialog/RateButton");
				Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.belsavel.bakery" }, Application.OpenedUrls);
				Assert.False(Shown("MainCanvas/RateThisGameDialog"));
			}
		}

		[Fact]
		public void TheMusicPlaysFromTheStartButtonsClickAndTheSettingsSilenceTheMusic()
		{
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				AudioSource music = Player.Screen.Find("AudioController/music_source").GetComponent<AudioSource>();
				Assert.True(music.isPlaying);
				Assert.Equal("B2bg", music.clip.name);
				Assert.Equal(1f, music.volume);

				CloseStartViews(session);
				Player.Screen.Click(Hud + "/ExpButton");
				session.Frames(1);
				Assert.True(ClickSound().isPlaying);
				session.Wait(2);
				// The click sound is kept from the first click (under its name with ".wav"), so the second plays at once.
				Player.Screen.Click(Hud + "/ExpButton");
				Assert.True(ClickSound().isPlaying);

				Click(session, Hud + "/SettingsButton");
				Player.Screen.Toggle("MainCanvas/SettingsDialog/MusicToggle", false);
				Assert.Equal(0f, music.volume);
			}
		}

		[Fact]
		public void FloatingTextFollowsItsObjectAndATappedPickupGivesItsReward()
		{
			using (Session session = Engine.StartGame())
			{
				session.Wait(3);
				CloseStartViews(session);
				var oven = new GameObject("Oven");
				FollowFloatingTextViewController.Present(new FollowFloatingTextViewController("FloatingText", oven.transform, "Ready!"));
				session.Wait(0.5f);
				Transform text = Player.Screen.Find("MainCanvas/FloatingText");
				Assert.Equal("Ready!", Label("MainCanvas/FloatingText/Rise/Text"));
				Vector3 before = text.position;
				oven.transform.position += new Vector3(3, 0, 0);
				session.Frames(1);
				Assert.NotEqual(before, text.position);
				session.Wait(1.5f);
				Assert.False(Shown("MainCanvas/FloatingText"));

				InteractiveRewardManager.Instance.Show(new RewardDescriptor { Cash = 50 }, oven);
				session.Wait(0.5f);
				Click(session, "MainCanvas/Doober");
				Assert.Equal(550, UserInfo.Instance.Cash);
				Assert.Equal("550", Label(Hud + "/CoinButton/Amount"));
				Assert.Equal("+50", Label("MainCanvas/FloatingText/Rise/Text"));
				Assert.False(Shown("MainCanvas/Doober"));
			}
		}

		static void Message(string header, ViewPresentation presentation)
		{
			MessageViewController.Present(new MessageViewController(header), presentation);
		}

		/// <summary>Closes the views the start queues (the server's notices, the intro of the quest that starts and its quest dialog) until none is left.</summary>
		static void CloseStartViews(Session session)
		{
			string[] closers = { "MainCanvas/MandatoryNoticeDialog/OkButton", "MainCanvas/RateThisGameDialog/LaterButton", "MainCanvas/QuestIntroDialog/CloseButton", "MainCanvas/QuestDialog/CloseButton" };
			for (int i = 0; i < 20 && ViewPresentationManager.Instance.IsPresenting(); i++)
			{
				string closer = closers.FirstOrDefault(Shown);
				if (closer != null) Click(session, closer);
				else session.Wait(0.5f);
			}
		}

		/// <summary>Presses a button, then waits for what it opens or closes to finish showing or hiding.</summary>
		static void Click(Session session, string path)
		{
			Player.Screen.Click(path);
			session.Wait(0.5f);
		}

		static void Back(Session session)
		{
			Input.SimulateKeyDown(KeyCode.Escape);
			session.Wait(0.5f);
		}

		static string Label(string path) { return Player.Screen.Find(path).GetComponent<Text>().text; }

		static bool Shown(string path)
		{
			try { Player.Screen.Find(path); return true; }
			catch (ArgumentException) { return false; }
		}

		/// <summary>The latest source of the button click sound.</summary>
		static AudioSource ClickSound()
		{
			return Player.Screen.Find("AudioController").GetComponentsInChildren<AudioSource>().Last(s => s.name == "source_sfx_button_click");
		}
	}
}
