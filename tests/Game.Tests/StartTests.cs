/*
 * Checks the start of the game against session.Server: login fills UserInfo and the shared
 * constants and loads the game scene, a second start on the same data path opens from the offline
 * cache, change events cached at quit are sent on the timer after the next start, a lost
 * connection shows the error scene until retry, a rejected applyChanges reloads the scene with the
 * server's state, and login repeats after the server's delay.
 */
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Game.ChangeEvents;

namespace Game.Tests
{
	/// <summary>The start of the game against the server stand-in, as the Player runs it.</summary>
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void StartLogsInFillsTheModelsAndOpensTheGameScene()
		{
			using (Session session = StartBoard())
			{
				Assert.Contains("login", session.Server.ReceivedMethods);
				Assert.Equal(500, UserInfo.Instance.Cash);
				Assert.Equal(3, UserInfo.Instance.Level);
				Assert.Equal(600, Belsavel.Core.AppConstants.SharedConstants.Instance.TimedOutLoginDelay);
				Assert.Equal(Scenes.Game, Application.loadedLevelName);
			}
		}

		[Fact]
		public void SecondStartOpensTheGameFromTheOfflineCacheBeforeLoginAnswers()
		{
			// Both sessions share one data path, so the first session's cache is what the second
			// start reads.
			string data = Engine.NewDataPath();
			using (Session first = Engine.StartGame(data))
			{
				first.Frames(1);
				Assert.Equal(Scenes.Login, Application.loadedLevelName);
				// The three-second wait lets the first session finish its login before it ends.
				first.Wait(3);
			}
			using (Session second = Engine.StartGame(data))
			{
				second.Frames(1);
				Assert.Equal(Scenes.Game, Application.loadedLevelName);
				Assert.Equal(500, UserInfo.Instance.Cash);
			}
		}

		[Fact]
		public void ChangeEventsAreCachedAtQuitRestoredAtTheNextStartAndFlushedOnTheTimer()
		{
			string data = Engine.NewDataPath();
			using (Session first = StartBoard(data))
			{
				// With the server stopped the purchase cannot be sent, so Quit caches it in the
				// data path.
				first.StopServer();
				new BuyItemChangeEventMessage(7).QueueEvent();
				first.Quit();
			}
			using (Session second = StartBoard(data))
			{
				// The restored event is not sent at once; after the 21-second wait the timer has
				// flushed it with its item id intact and a version above 1.
				Assert.DoesNotContain(second.Server.ReceivedChangeEvents, e => e is BuyItemChangeEventMessage);
				second.Wait(21);
				var sent = SentEvents<BuyItemChangeEventMessage>(second).Single();
				Assert.Equal(7, sent.itemId);
				Assert.True(sent.ChangeEventMessage.version > 1);
			}
		}

		[Fact]
		public void ALostConnectionShowsTheErrorSceneAndRetryLogsInAgainAndReportsIt()
		{
			using (Session session = StartBoard())
			{
				session.StopServer();
				// Waiting out the 600-second login delay makes the game log in again against the
				// stopped server, which fails with code 0 and loads the error scene.
				session.Wait(600);
				Assert.Equal(Scenes.ConnectionError, Application.loadedLevelName);
				Assert.Equal("0: Connection refused", Text("Canvas/ConnectionErrorDialog(Clone)/Message"));

				session.StartServer();
				Player.Screen.Click("Canvas/ConnectionErrorDialog(Clone)/RetryButton");
				session.Wait(3);
				Assert.Equal(Scenes.Game, Application.loadedLevelName);
				session.Pause(true);
				session.Frames(1);
				// Once the retry succeeds, the error is reported as a change event carrying the
				// same code 0.
				var reported = SentEvents<ConnectionErrorChangeEventMessage>(session).Single();
				Assert.Equal("connectionError:0", reported.message);
			}
		}

		[Fact]
		public void ASyncErrorOnAppliedChangesReloadsTheGameSceneWithTheServersStateAlsoOnAStartFromTheOfflineCache()
		{
			string data = Engine.NewDataPath();
			// An empty first session fills the offline cache, so the second start comes from it.
			using (StartBoard(data)) { }
			using (Session session = StartNoticeClosed(data))
			{
				var loaded = new System.Collections.Generic.List<string>();
				EngineLoop.SceneLoaded += loaded.Add;
				session.Server.Reject("applyChanges", true);
				Tap(session, "cell:10");
				Click(session, "MainCanvas/GrocerPopup/Shops/Content/0/Items/Item0/BuyButton");
				// The purchase is applied locally first: 500 coins less 10 gives 490.
				Assert.Equal(490, Cash);
				session.Pause(true);
				session.Wait(1);
				// The rejected applyChanges reloads through the loading scene back to the game
				// scene, restoring 500 coins and dropping the purchase.
				Assert.Equal(new[] { Scenes.Loading, Scenes.Game }, loaded);
				// The game shows the server's state again.
				Assert.Equal("500", Text("MainCanvas/HUDRootView/CoinButton/Amount"));
				Assert.Empty(SentEvents<PurchaseIngredientChangeEventMessage>(session));
			}
		}

		[Fact]
		public void TheGameLogsInAgainOnceTheServersLoginDelayHasPassed()
		{
			using (Session session = StartBoard())
			{
				Assert.Single(session.Server.ReceivedMethods, m => m == "login");
				// After TimedOutLoginDelay of 600 seconds a second login is sent, and the player
				// stays in the game scene.
				session.Wait(600);
				Assert.Equal(2, session.Server.ReceivedMethods.Count(m => m == "login"));
				Assert.Equal(Scenes.Game, Application.loadedLevelName);
			}
		}
	}
}
