/*
 * Drives the floor expansion through its slider and progress bar. Each test checks what starting
 * and finishing expansion 2 spends, what the server is sent and how the board grows. The first
 * test finishes by skewing the clock past the 300-second build and tapping the finished expansion.
 * The second changes the server data so parts must be bought and the wait is skipped with gems.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Expansion;
using Belsavel.Game.ChangeEvents;
using Belsavel.Shop;

namespace Game.Tests
{
	/// <summary>
	/// Expanding the floor (server data: the 12 by 10 room is expansion 1; expansion 2, 4 by 10 beside it at x 12, takes
	/// 300 s, costs 10 gems to skip and is unlocked by the active quest 3, whose parts are 200 coins and 2 of item 601;
	/// the user has 500 coins, 25 gems and 3 of item 601).
	/// </summary>
	[Collection("Engine")]
	public class ExpansionTests
	{
		/// <summary>
		/// Shown when the locked expansion is tapped. It lists the expansion's parts and holds the
		/// Expand and Buy All buttons.
		/// </summary>
		const string Slider = "MainCanvas/HUDRootView/HUDViewManager/ExpansionSlider";
		const string ProgressSlider = "MainCanvas/HUDRootView/HUDViewManager/ExpansionProgressSlider";

		/// <summary>
		/// Collects every Text under the slider's Parts container, which means the coin cost and
		/// each item's held/needed count, in hierarchy order.
		/// </summary>
		static string[] PartTexts() { return Player.Screen.Find(Slider + "/Parts").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		[Fact]
		public void StartingAnExpansionSpendsTheQuestPartsAndTappingItWhenReadyAddsItsFloorAndWall()
		{
			using (Session session = StartBoard())
			{
				Fingers.Tap(session, "Board/Expansion 2");
				// Shows 200 coins, then 3 held of the 2 needed of item 601.
				Assert.Equal(new[] { "200", "3/2" }, PartTexts());
				Click(session, Slider + "/ExpandButton");
				// Starting takes the parts: 500 − 200 coins = 300, and 3 − 2 of item 601 leaves
				// exactly 1.
				Assert.Equal(300, Currency(CurrencyManager.CurrencyType.CASH));
				Assert.True(BoardStorageManager.Instance.HasItem(601, 1) && !BoardStorageManager.Instance.HasItem(601, 2));
				// The 300-second build is shown as four minutes fifty-nine seconds once the timer
				// has started, which matches the 299-second notification below.
				Assert.Equal("00:04:59", Text(ProgressSlider + "/TimeLeft"));
				// The ready notification is checked while the session is paused.
				session.Pause(true);
				Assert.Contains(AndroidDevice.ScheduledNotifications, n => n.Message == "Your new room is ready!" && n.Seconds == 299);
				session.Pause(false);
				session.Wait(21);
				Assert.Equal(2, SentEvents<AddExpansionChangeEventMessage>(session).Single().expansionId);

				// Five minutes later the expansion waits for its finishing tap.
				TimeUtils.timeSkew += 300;
				// timeSkew is static and shared by every session in the collection, so the finally
				// block takes the 300 seconds back off even when an assertion fails.
				try
				{
					session.Wait(1);
					Assert.True(Object.FindObjectOfType<AppExpansionBehaviour>().IsReadyToFinishExpanding());
					Fingers.Tap(session, "cell:2");
					Fingers.Tap(session, "Board/Expansion 2");
					session.Wait(21);
					Assert.Equal(2, SentEvents<ClickToFinishExpansionChangeEventMessage>(session).Single().expansionId);
					Assert.Null(GameObject.Find("Expansion 2"));
					Assert.NotNull(Player.Screen.Find("Board/Ground 2"));
					Assert.NotNull(Player.Screen.Find("Board/Wall 12,0 AlongX"));
					// The board grows from the 12 by 10 room to 16 by 10, because expansion 2 adds
					// 4 columns at x 12.
					Assert.Equal(new Rect(0, 0, 16, 10), BoardManager.Instance.grid.bounds);
				}
				finally
				{
					TimeUtils.timeSkew -= 300;
				}
			}
		}

		[Fact]
		public void MissingPartsAreBoughtWithGemsAndTheBuildingTimeIsSkippedWithGems()
		{
			// Changes the server data before the start: the user holds only 1 of item 601, and
			// each missing one costs 3 gems.
			using (Session session = Engine.StartGame(null, Engine.ServerData(models =>
			{
				Engine.Model(models, "Board")["userItems"]["data"]["601"]["count"] = 1;
				Engine.Model(models, "Items")["data"]["601"]["_cellboardItem"]["favorCost"] = 3;
			})))
			{
				session.Wait(3);
				Fingers.Tap(session, "Board/Expansion 2");
				Assert.Equal(new[] { "200", "1/2" }, PartTexts());
				// The Expand button stays hidden until every part is owned.
				Assert.False(Player.Screen.Find(Slider).Find("ExpandButton").gameObject.activeSelf);
				Assert.Equal("3", Text(Slider + "/BuyAllButton/Cost"));
				Player.Screen.Click(Slider + "/BuyAllButton");
				// One missing 601 at 3 gems: 25 − 3 = 22.
				Assert.Equal(22, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Assert.Equal(new[] { "200", "2/2" }, PartTexts());
				Click(session, Slider + "/ExpandButton");
				Assert.Equal("10", Text(ProgressSlider + "/SpeedUpButton/Cost"));
				Player.Screen.Click(ProgressSlider + "/SpeedUpButton");
				session.Wait(21);
				// Skipping the build costs 10 more gems: 22 − 10 = 12.
				Assert.Equal(12, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				// The start is sent with fertilize false and the speed-up is sent with fertilize
				// true, in that order.
				Assert.Equal(new[] { false, true }, SentEvents<AddExpansionChangeEventMessage>(session).Select(e => e.fertilize));
				Assert.Single(SentEvents<ClickToFinishExpansionChangeEventMessage>(session));
				Assert.NotNull(Player.Screen.Find("Board/Ground 2"));
			}
		}
	}
}
