/*
 * Runs a game session through pause and resume and checks two effects: the local notifications the
 * game schedules on the Android device while it is paused, and the coins the counter earns while
 * the session sleeps. Both tests start from the server data described below.
 */
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;

namespace Game.Tests
{
	/// <summary>
	/// Going to the background and coming back (server data: an oven (cell 20: Sponge Cake, 60 s), the Farm Stand
	/// (cell 10: 5 eggs, restocked in 300 s), counter 1; 500 coins): the device's local notifications, and the
	/// earnings while away.
	/// </summary>
	[Collection("Engine")]
	public class NotificationTests
	{
		[Fact]
		public void PausingSchedulesTheCookingAndRestockNotificationsOnTheDeviceAndResumingCancelsThem()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:20");
				Player.Screen.Toggle("MainCanvas/CookingDialog/Recipes/0", true);
				// The half-second wait lets the recipe toggle take effect before Cook is clicked.
				session.Wait(0.5f);
				Click(session, "MainCanvas/CookingDialog/Recipe/Have/CookButton");
				Tap(session, "cell:10");
				// Buying all five eggs empties the stand, and that is what starts the 300 s
				// restock.
				for (int i = 0; i < 5; i++) Player.Screen.Click("MainCanvas/GrocerPopup/Shops/Content/0/Items/Item1/BuyButton");

				session.Pause(true);
				// The cake went in a little before the pause, so its 60 s bake has somewhat under
				// 60 s left; the 50 to 60 window allows for the waits above.
				Assert.Contains(AndroidDevice.ScheduledNotifications, n => n.Message == "Your Sponge Cake is ready!" && n.Seconds > 50 && n.Seconds < 60);
				Assert.Contains(AndroidDevice.ScheduledNotifications, n => n.Message == "Eggs is back in stock!");
				session.Pause(false);
				// Resuming removes both notifications, so none of them fire while the game is in
				// the foreground.
				Assert.DoesNotContain(AndroidDevice.ScheduledNotifications, n => n.Message == "Your Sponge Cake is ready!" || n.Message == "Eggs is back in stock!");
			}
		}

		[Fact]
		public void FiveMinutesAwaySellTheCounterFoodAndSayHowMuchItEarned()
		{
			using (Session session = StartBoard())
			{
				// Puts food on counter 1 so that there is something to sell while the session is
				// away.
				Cell.GetCellWithCellId(1).GetComponent<CounterCellBehaviour>().CollectFood(351, 6, 0);
				int cash = Cash;
				session.Pause(true);
				// Moves the engine clock on 300 s while the session is paused; on resume this
				// counts as time away.
				EngineLoop.Sleep(300);
				session.Pause(false);

				// The 60 coins are credited as soon as the session resumes, before the 25 s wait
				// for the server message.
				Assert.Equal(cash + 60, Cash);
				session.Wait(25);
				FastSimulationChangeEventMessage earned = SentEvents<FastSimulationChangeEventMessage>(session).Single();
				Assert.Equal(60, earned.cashEarned);
				// Closes whichever of these dialogs is open; the first path segment is the
				// dialog's root object, looked up by name.
				foreach (string dialog in new[] { "MandatoryNoticeDialog/OkButton", "RateThisGameDialog/LaterButton", "QuestIntroDialog/CloseButton" })
					if (GameObject.Find(dialog.Split('/')[0]) != null) Click(session, "MainCanvas/" + dialog);
				Assert.Equal("You earned 60 coins while you were away!", Text("MainCanvas/MessageDialog/Message"));
			}
		}
	}
}
