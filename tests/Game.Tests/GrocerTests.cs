/*
 * Drives the grocer carousel, the grocer cells and the pantry through taps and clicks. Each test
 * checks coins, gems, stock and pantry counts, shop and cell state, and which messages are sent to
 * the server. Every test opens its own session. The restock test instead starts two sessions on
 * one data path to see saved state survive a quit. PageNames and the FarmItems path are shared by
 * the tests that read the carousel's current Farm Stand page.
 */
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Shop;
using Belsavel.UI;

namespace Game.Tests
{
	/// <summary>
	/// Grocers and the pantry (server data: the Farm Stand (cell 10: flour, eggs, strawberries to unlock for 50 coins,
	/// pumpkin from level 5; stock 5, upgrades to the Farm Market, stock 8) and the Dairy (11) open, the Spice Shop (12)
	/// broken, the Fish Market (13) locked until level 5 and two expansions, the pantry (14: capacity 20, 3 flour and 2
	/// milk stored); a hammer in storage; level 3, 500 coins, 25 gems).
	/// </summary>
	[Collection("Engine")]
	public class GrocerTests
	{
		const string Popup = "MainCanvas/GrocerPopup";
		/// <summary>
		/// The current page of the carousel always sits at Content/0. Its items are Item0 to Item3:
		/// flour, eggs, strawberries and pumpkin.
		/// </summary>
		const string FarmItems = Popup + "/Shops/Content/0/Items";
		const string Pantry = "MainCanvas/StorageDialog";

		/// <summary>The shop names of the carousel's pages, in slot order (previous, current, next).</summary>
		static string[] PageNames() { return Player.Screen.Find(Popup + "/Shops/Content").Cast<Transform>().Select(page => Text(page, "Name")).ToArray(); }

		[Fact]
		public void TheHudButtonAndABuiltGrocerOpenTheCarouselWhichPagesAndOpensThePantry()
		{
			using (Session session = StartNoticeClosed())
			{
				Click(session, "MainCanvas/HUDRootView/GrocerButton");
				Assert.Equal("Farm Stand", Text(Popup + "/Shops/Content/0/Name"));
				// 3 flour plus 2 milk fill 5 of the pantry's 20 slots.
				Assert.Equal("5/20", Text(Popup + "/StorageButton/Count"));
				Assert.Equal(new[] { "Flour", "Eggs", "Strawberries", "Pumpkin" },
					Enumerable.Range(0, 4).Select(i => Text(FarmItems + "/Item" + i + "/Name")));

				Click(session, Popup + "/NextButton");
				// After Next the Dairy sits in the middle, or current, slot at index 1.
				Assert.Equal("Dairy", PageNames()[1]);

				Click(session, Popup + "/StorageButton");
				Assert.Equal("Pantry: 5/20", Text(Pantry + "/Title"));
				// Opening the pantry hides the carousel.
				Assert.False(Shown(Popup));
				Click(session, Pantry + "/CloseButton");

				Tap(session, "cell:11");
				Assert.True(Shown(Popup));
			}
		}

		[Fact]
		public void BuyingRestockingAndUnlockingIngredientsSpendAndTellTheServer()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:10");
				Click(session, FarmItems + "/Item1/BuyButton");
				// One egg costs 500 − 485 = 15 coins, takes stock from 5 to 4 and raises the
				// pantry from 5 to 6.
				Assert.Equal(485, Currency(CurrencyManager.CurrencyType.CASH));
				Assert.Equal("4/5", Text(FarmItems + "/Item1/Stock"));
				Assert.Equal("x1", Text(FarmItems + "/Item1/Owned"));
				Assert.Equal("6/20", Text(Popup + "/StorageButton/Count"));
				Assert.False(Shown("MainCanvas/Doober"));

				// The four extra buys are clicked back to back with a single wait after them. They
				// empty the eggs' stock of 5.
				for (int i = 0; i < 4; i++) Player.Screen.Click(FarmItems + "/Item1/BuyButton");
				session.Wait(1);
				Assert.Equal("0/5", Text(FarmItems + "/Item1/Stock"));
				Click(session, FarmItems + "/Item1/RestockButton");
				// Restocking at once costs 10 gems, so 25 − 10 = 15, and refills stock to 5.
				Assert.Equal(15, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Assert.Equal("5/5", Text(FarmItems + "/Item1/Stock"));

				Click(session, FarmItems + "/Item2/UnlockButton");
				Assert.Equal("x2", Text(FarmItems + "/Item2/Owned"));
				Assert.True(Shown(FarmItems + "/Item2/BuyButton"));

				string[] events = SentEvents(session);
				// 1 buy plus 4 more makes five purchase messages.
				Assert.Equal(5, events.Count(e => e == "PurchaseIngredientChangeEventMessage"));
				Assert.Contains("PurchaseIngredientSpeedUpChangeEventMessage", events);
				Assert.Contains("UnlockIngredientChangeEventMessage", events);
			}
		}

		[Fact]
		public void ARestockUnderWayAtAQuitShowsTheTimeLeftAfterTheNextStart()
		{
			// Both sessions share one data path, so the second start loads what the first one
			// saved.
			string saved = Engine.NewDataPath();
			using (Session session = StartBoard(saved))
			{
				Tap(session, "cell:10");
				for (int i = 0; i < 5; i++) Player.Screen.Click(FarmItems + "/Item1/BuyButton");
				// Two minutes pass before the session ends and the game quits.
				session.Wait(120);
			}
			using (Session session = StartBoard(saved))
			{
				Tap(session, "cell:10");
				// Five minutes' restock, about two of them gone on the device's clock.
				Assert.InRange(System.TimeSpan.Parse(Text(FarmItems + "/Item1/RestockButton/TimeLeft")).TotalSeconds, 170, 180);
			}
		}

		[Fact]
		public void ARefusedPurchaseShowsWhyAndSpendsNothing()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:10");
				Click(session, FarmItems + "/Item3/BuyButton");
				// Pumpkin needs level 5 and the user is level 3, so the buy is refused with coins
				// still at 500.
				Assert.Equal("Unlock Pumpkin when you reach Level 5!", Text("MainCanvas/MessageDialog/Message"));
				Assert.Equal(500, Currency(CurrencyManager.CurrencyType.CASH));
				Assert.DoesNotContain("PurchaseIngredientChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void ABrokenGrocerIsRepairedSpedUpFinishedByATapAndThenOpens()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:12");
				// The second repair part shows 0 held of 1 needed.
				Assert.Equal("0/1", Text(Player.Screen.Find("MainCanvas/GrocerRepairDialog/Parts").GetChild(1), "Normal/Quantity"));
				Click(session, "MainCanvas/GrocerRepairDialog/BuyAllButton");
				// Buying the missing part costs 3 gems: 25 − 3 = 22. The repair itself then takes
				// 100 coins: 500 − 400.
				Assert.Equal(22, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Click(session, "MainCanvas/GrocerRepairDialog/RepairButton");
				Assert.Equal(400, Currency(CurrencyManager.CurrencyType.CASH));
				Assert.True(Shown("MainCanvas/HUDRootView/HUDViewManager/GrocerRepairProgressSlider"));

				Click(session, "MainCanvas/HUDRootView/HUDViewManager/GrocerRepairProgressSlider/SpeedUpButton");
				session.Wait(2);
				Tap(session, "cell:12");
				// The first tap finishes the repair and the second opens the now-open shop.
				Tap(session, "cell:12");
				Assert.Contains("Spice Shop", PageNames());

				string[] events = SentEvents(session);
				// Filters the sent messages to four prefixes and asserts their order: buy parts,
				// build, speed up, then the finishing tap.
				Assert.Equal(new[] { "BuyAllItemsChangeEventMessage", "BuildConstructableChangeEventMessage", "FertilizeBuildingChangeEventMessage", "TapOnConstructedCellChangeEventMessage" },
					events.Where(e => e.StartsWith("BuyAll") || e.StartsWith("Build") || e.StartsWith("Fertilize") || e.StartsWith("TapOn")));
			}
		}

		[Fact]
		public void ALockedGrocerShowsItsGuideLevelAndExpansionRequirement()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:13");
				const string dialog = "MainCanvas/GrocerLockedDialog";
				Assert.Equal("The Fish Market is closed", Text(dialog + "/Title"));
				Assert.Equal("Finn", Text(dialog + "/Guide/Name"));
				Assert.Equal("Level 5", Text(dialog + "/LevelAndExpansion/Level"));
				Assert.True(Shown(dialog + "/LevelAndExpansion/GoButton"));
			}
		}

		[Fact]
		public void UpgradingAGrocerBuysItsPartsAndRaisesItsStock()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:10");
				Click(session, Popup + "/Shops/Content/0/Upgrade/UpgradeButton");
				const string dialog = "MainCanvas/GrocerUpgradeDialog";
				// The upgrade raises stock per item from 5 to 8.
				Assert.Equal("8", Text(dialog + "/UpgradeStock"));
				Click(session, dialog + "/BuyAll/BuyAllButton");
				Click(session, dialog + "/UpgradeNow/UpgradeButton");
				session.Wait(2);
				// Cell 10's item id changes to the upgraded grocer's id.
				Assert.Equal(511, CellRegistry.Instance.GetCellById(10).CellInfo.BaseCell.itemId);
				Click(session, Popup + "/CloseButton");
				Tap(session, "cell:10");
				Assert.Equal("8/8", Text(FarmItems + "/Item0/Stock"));
				Assert.Contains("UpgradeCellChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void AGrocerUpgradedFromAnotherGrocersCarouselOpensUpgradedAndOffersNoSecondUpgrade()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:11");
				// Starts the Dairy's upgrade from the Dairy's own carousel page.
				Click(session, Popup + "/Shops/Content/0/Upgrade/UpgradeButton");
				Click(session, "MainCanvas/GrocerUpgradeDialog/BuyAll/BuyAllButton");
				Click(session, "MainCanvas/GrocerUpgradeDialog/UpgradeNow/UpgradeButton");
				Click(session, Popup + "/CloseButton");
				Tap(session, "cell:10");
				Assert.Equal("Farm Market", Text(Popup + "/Shops/Content/0/Name"));
				Assert.Equal("8/8", Text(FarmItems + "/Item0/Stock"));
				// Tapping cell 10 afterwards opens the Farm Market with 8/8 stock and no Upgrade
				// section, so it offers no second upgrade.
				Assert.False(Shown(Popup + "/Shops/Content/0/Upgrade"));
			}
		}

		[Fact]
		public void ThePantryShowsItsCountAndItemsAndADiscardLowersTheCount()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:14");
				Assert.Equal("Pantry: 5/20", Text(Pantry + "/Title"));
				// One cell per stored item, in storage order: 3 flour, then 2 milk.
				Assert.Equal(new[] { "3", "2" }, Player.Screen.Find(Pantry + "/Items").Cast<Transform>().Select(cell => Text(cell, "Amount")));

				// Selects the first cell by calling the view's handler directly with a null event,
				// without a click.
				Player.Screen.Find(Pantry + "/Items/0").GetComponent<StorageCollectionItemView>().OnSelect(null);
				session.Wait(1);
				Assert.True(Shown("MainCanvas/StorageItemInfoView"));

				Click(session, Pantry + "/Items/0/RemoveButton");
				// The confirmation shows the whole stack of 3. Discarding it takes the pantry from
				// 5 to 2.
				Assert.Equal("3", Text("MainCanvas/StorageConfirmDiscardDialog/Amount"));
				Click(session, "MainCanvas/StorageConfirmDiscardDialog/DiscardButton");
				Assert.Equal("Pantry: 2/20", Text(Pantry + "/Title"));
				Assert.Contains("DiscardIngredientChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void ThePantryBuysItsMissingPartsAndUpgradesToAPantryThatHoldsMore()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:14");
				// Shows parts as held/needed (1 of 2 and 0 of 1), then a 150-coin cost.
				Assert.Equal(new[] { "1/2", "0/1", "150" }, Player.Screen.Find(Pantry + "/Parts").Cast<Transform>().Select(part => Text(part, "Normal/Quantity")));
				Click(session, Pantry + "/BuyAllButton");
				// Buying the missing parts costs 3 gems, so 25 − 3 = 22.
				Assert.Equal(22, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Click(session, Pantry + "/UpgradeButton");
				// Capacity doubles from 20 to 40 and 150 coins are spent: 500 − 150 = 350. Cell 14
				// becomes item 702.
				Assert.Equal("Pantry: 5/40", Text(Pantry + "/Title"));
				Assert.Equal(350, Currency(CurrencyManager.CurrencyType.CASH));
				Assert.Equal(702, CellRegistry.Instance.GetCellById(14).ItemId);
				string[] sent = SentEvents(session);
				Assert.Contains("BuyAllItemsChangeEventMessage", sent);
				Assert.Contains("UpgradeCellChangeEventMessage", sent);
			}
		}

		[Fact]
		public void AfterThePantryClosesAQueuedBackgroundViewStillShows()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:14");
				bool shown = false;
				// Queues a background view while the pantry dialog is open. Its callback does not
				// run until that dialog closes.
				ViewPresentationManager.Instance.Push(() => shown = true, ViewPresentation.Background);
				session.Wait(1);
				Assert.False(shown);
				Click(session, Pantry + "/CloseButton");
				// Background views queued before ours show first, one after the other as each closes.
				for (int i = 0; i < 5 && !shown; i++)
				{
					foreach (Dialog dialog in Object.FindObjectsOfType<Dialog>().Where(d => d.gameObject.activeInHierarchy)) dialog.Hide();
					session.Wait(1);
				}
				Assert.True(shown);
			}
		}

		[Fact]
		public void BuyingWithAFullPantryShowsTheFullNoticeWhoseUpgradeOpensThePantry()
		{
			using (Session session = StartNoticeClosed())
			{
				// 5 + 15 stored fills all 20 slots, so the flour purchase is refused and coins
				// stay at 500.
				BoardStorageManager.Instance.StoreBoardItem(602, 15);
				Tap(session, "cell:10");
				Click(session, FarmItems + "/Item0/BuyButton");
				Assert.Equal(500, Currency(CurrencyManager.CurrencyType.CASH));
				// The full notice's upgrade button opens the pantry, which shows 20/20.
				Click(session, "MainCanvas/StorageFullSlider/UpgradeButton");
				Assert.Equal("Pantry: 20/20", Text(Pantry + "/Title"));
			}
		}
	}
}
