/*
 * Drives the cooking, mixing, garden and counter flows through the on-screen controls, then checks
 * coins, gems, pantry counts, cell state and the names of messages sent to the server. Each test
 * opens its own session with StartNoticeClosed and ends it with its using block. PickRecipe opens
 * an appliance's dialog and selects a recipe row. CookSpeedUpAndHarvestCake builds on PickRecipe
 * to cook, speed up and harvest a sponge cake, so the counter tests start from a finished dish.
 * The class is in xUnit's "Engine" collection, so its tests never run in parallel with other
 * classes in that collection.
 */
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Shop;

namespace Game.Tests
{
	/// <summary>
	/// Cooking, crafting and counters (server data: an oven (cell 20: Sponge Cake 1 flour, 10 coins, 60 s, speed-up 4
	/// gems; Strawberry Tart learned for 50 coins by discovery 311; Cinnamon Roll of dough and cinnamon; Strawberry
	/// Pie), a mixer (21: dough of flour and milk), a garden (22) whose pumpkin patch is done (a pumpkin goes to the pantry; 5 coins drop), counters at cells 1
	/// and 23, the pantry (14: capacity 20, 3 flour and 2 milk); 500 coins, 25 gems).
	/// </summary>
	[Collection("Engine")]
	public class CookingTests
	{
		/// <summary>
		/// Path of the recipe dialog that both appliances share. Recipe rows, the recipe panel and
		/// its buttons are looked up beneath it.
		/// </summary>
		const string Dialog = "MainCanvas/CookingDialog";
		/// <summary>
		/// The HUD progress bar for a running craft. Its Name label, SpeedUpButton and cost label
		/// are read or clicked after an appliance is tapped while it works.
		/// </summary>
		const string Slider = "MainCanvas/HUDRootView/HUDViewManager/CookingProgressSlider";

		/// <summary>Taps the appliance of the cell and picks the recipe row of the dialog.</summary>
		static void PickRecipe(Session session, int cellId, int row)
		{
			// Cells are addressed as "cell:" plus their numeric id, so cell 20 becomes "cell:20".
			Tap(session, "cell:" + cellId);
			// Selects a row by its index among the dialog's recipes: 0 is Sponge Cake and 1 is
			// Strawberry Tart for the oven, and 0 is the dough for the mixer.
			Player.Screen.Toggle(Dialog + "/Recipes/" + row, true);
			// Half a second passes before callers read or click the recipe panel. The instant-cook
			// test leaves this wait out on purpose to press the button in the same frame.
			session.Wait(0.5f);
		}

		/// <summary>Cooks a sponge cake in the oven, speeds it up and taps its ready bubble.</summary>
		static void CookSpeedUpAndHarvestCake(Session session)
		{
			// Row 0 is Sponge Cake, which needs 1 flour. The pantry holds 3, so the Have panel and
			// its CookButton are shown.
			PickRecipe(session, 20, 0);
			Click(session, Dialog + "/Recipe/Have/CookButton");
			// Tapping the oven again while it cooks shows the progress slider that holds the
			// speed-up button.
			Tap(session, "cell:20");
			Click(session, Slider + "/SpeedUpButton");
			// Tapping the ready bubble harvests the dish. The bubble exists only once the speed-up
			// has finished the cake.
			Fingers.Tap(session, "cell:20/CTA/CTACookingReady(Clone)");
			session.Frames(2);
		}

		/// <summary>
		/// Looks up a board cell by id and returns its counter component. Cells 1 and 23 are the
		/// counters here.
		/// </summary>
		static CounterCellBehaviour Counter(int cellId) { return Cell.GetCellWithCellId((ulong)cellId).GetComponent<CounterCellBehaviour>(); }

		[Fact]
		public void TappingTheOvenOpensItsRecipesAndAPickedRecipeShowsItsIngredients()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:20");
				// Rows are listed in server order, so row i in the other tests means the i-th name
				// in this list.
				Assert.Equal(new[] { "Sponge Cake", "Strawberry Tart", "Cinnamon Roll", "Strawberry Pie" },
					Enumerable.Range(0, 4).Select(i => Text(Dialog + "/Recipes/" + i + "/Name")));
				Assert.Equal("40", Text(Dialog + "/Recipes/0/Income/Amount"));
				Assert.True(Shown(Dialog + "/NoRecipe"));

				Player.Screen.Toggle(Dialog + "/Recipes/0", true);
				session.Wait(0.5f);
				// Shows the amount held over the amount needed: 3 flour in the pantry and 1 needed
				// for one Sponge Cake.
				Assert.Equal("3/1", Text(Dialog + "/Recipe/Ingredients/CookingIngredientCell(Clone)/Quantity"));
				Assert.True(Shown(Dialog + "/Recipe/Have/CookButton"));
			}
		}

		[Fact]
		public void CookingACakeSpendsCoinsAndFlourShowsTheProgressAndTellsTheServer()
		{
			using (Session session = StartNoticeClosed())
			{
				PickRecipe(session, 20, 0);
				Click(session, Dialog + "/Recipe/Have/CookButton");
				Tap(session, "cell:20");
				Assert.False(Shown(Dialog));
				// 500 coins minus the cake's 10-coin cost leaves 490.
				Assert.Equal(490, Currency(CurrencyManager.CurrencyType.CASH));
				// Item 601 is the flour that Sponge Cake uses. 3 in stock minus 1 used leaves 2.
				Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(601));
				Assert.Equal("Sponge Cake", Text(Slider + "/Name"));
				Assert.Contains("StartCookingCraftChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void LearningARecipeNeedsTheCoinsThenTheDiscoveryTeachesIt()
		{
			using (Session session = StartNoticeClosed())
			{
				// Leaves 500 − 460 = 40 coins, which is short of the tart's 50-coin price, so the
				// first learn attempt is refused.
				CurrencyManager.Instance.SpendCurrency(460, CurrencyManager.CurrencyType.CASH);
				PickRecipe(session, 20, 1);
				Assert.Equal("50", Text(Dialog + "/Recipe/Have/Learn/Cost"));
				Click(session, Dialog + "/Recipe/Have/LearnButton");
				Assert.Equal("Not enough coins!", Text("MainCanvas/MessageDialog/Message"));
				Click(session, "MainCanvas/MessageDialog/OkButton");

				// 40 + 60 = 100 coins. Learning takes 50, which leaves the 50 asserted below.
				CurrencyManager.Instance.AddCurrency(60, CurrencyManager.CurrencyType.CASH);
				Click(session, Dialog + "/Recipe/Have/LearnButton");
				Tap(session, "cell:20");
				Assert.Equal(50, Currency(CurrencyManager.CurrencyType.CASH));
				Click(session, Slider + "/SpeedUpButton");
				// The learned bubble appears only after the speed-up has finished the learning
				// time.
				Tap(session, "cell:20/CTA/CTACookingLearned(Clone)");
				Assert.Equal("Strawberry Tart", Text("MainCanvas/CookingRecipeLearnedDialog/Name"));
				Assert.True(DiscoveryManager.Instance.IsKnownRecipe(302));
			}
		}

		[Fact]
		public void MissingIngredientsPointToTheMixerOrAreBoughtWithGemsAtOnce()
		{
			using (Session session = StartNoticeClosed())
			{
				PickRecipe(session, 20, 2);
				// Cinnamon Roll's dough and cinnamon are missing, so the Need panel is shown. It
				// offers to buy them at once for 5 gems.
				Assert.Equal("5", Text(Dialog + "/Recipe/Need/InstantCookButton/Cost"));
				Click(session, Dialog + "/Recipe/Need/GetIngredientsButton");
				Assert.False(Shown(Dialog));
				// Get Ingredients closes the dialog and puts a bouncing arrow on the mixer at cell
				// 21, which makes dough.
				Assert.NotNull(Cell.GetCellWithCellId(21).GetComponent<BouncingArrowBehaviour>());

				// Instant cook pressed in the same frame as the recipe is picked.
				Tap(session, "cell:20");
				Player.Screen.Toggle(Dialog + "/Recipes/2", true);
				Click(session, Dialog + "/Recipe/Need/InstantCookButton");
				// 25 gems minus 5 for the missing ingredients leaves 20. The panel then switches
				// to Have, because the ingredients are now owned.
				Assert.Equal(20, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Assert.True(Shown(Dialog + "/Recipe/Have/CookButton"));
				Assert.Contains("BuyAllItemsChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void SpeedingUpCookingCostsGemsAndMakesTheDishReady()
		{
			using (Session session = StartNoticeClosed())
			{
				PickRecipe(session, 20, 0);
				Click(session, Dialog + "/Recipe/Have/CookButton");
				Tap(session, "cell:20");
				// Skipping Sponge Cake's 60-second cook costs 4 gems, so 25 − 4 = 21.
				Assert.Equal("4", Text(Slider + "/SpeedUpButton/Cost"));
				Click(session, Slider + "/SpeedUpButton");
				Assert.Equal(21, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				// The ready bubble is searched for under the whole board rather than under the
				// oven's path.
				Assert.NotNull(Player.Screen.Find("Board").GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "CTACookingReady(Clone)"));
				Assert.Contains("FertilizeCookingCraftChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void AHarvestedCakeGoesToACounterWithItsReward()
		{
			using (Session session = StartNoticeClosed())
			{
				CookSpeedUpAndHarvestCake(session);
				// The finished cake lands on the first counter, cell 1, as serving item 351. The
				// next test shows that serving under the name Sponge Cake.
				Assert.Equal(351, Counter(1).SecondaryItemId);
				Assert.True(Shown("MainCanvas/Doober"));
				Assert.Contains("HarvestCookingCraftChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void ACounterSellsItsServingsForGemsOrDiscardsThem()
		{
			using (Session session = StartNoticeClosed())
			{
				// Fills counters 1 and 23 directly with 4 and 3 servings, without cooking
				// anything.
				Counter(1).CollectFood(351, 4, 0);
				Counter(23).CollectFood(352, 3, 0);
				Tap(session, "cell:1");
				Assert.Equal("Sponge Cake", Text("MainCanvas/HUDRootView/HUDViewManager/CounterProgressSlider/Name"));
				Click(session, "MainCanvas/HUDRootView/HUDViewManager/CounterProgressSlider/SellButton");
				Click(session, "MainCanvas/CounterConfirmQuickSellDialog/SellButton");
				// Quick-selling the servings on counter 1 moves gems from 25 to 24 and frees the
				// counter.
				Assert.Equal(24, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Assert.True(Counter(1).IsCounterFree);

				Tap(session, "cell:23");
				// Discarding also asks for confirmation. It frees the counter without changing
				// currency.
				Click(session, "MainCanvas/HUDRootView/HUDViewManager/CounterProgressSlider/DiscardButton");
				Click(session, "MainCanvas/CounterConfirmDiscardDialog/DiscardButton");
				Assert.True(Counter(23).IsCounterFree);
				string[] events = SentEvents(session);
				Assert.Contains("FertilizeServingCraftChangeEventMessage", events);
				Assert.Contains("DiscardServingCraftChangeEventMessage", events);
			}
		}

		[Fact]
		public void ADishWithNoFreeCounterStaysOnTheOvenAndAsksForMoreCounters()
		{
			using (Session session = StartNoticeClosed())
			{
				// Both counters are already filled, so the harvested cake has no free counter to
				// go to.
				Counter(1).CollectFood(354, 4, 0);
				Counter(23).CollectFood(354, 4, 0);
				CookSpeedUpAndHarvestCake(session);
				Assert.Equal("You're out of space to serve food! Buy more counters!", Text("MainCanvas/MessageDialog/Message"));
				// The oven keeps craft 301, its unharvested cake, and no harvest message is sent.
				Assert.Equal(301, Cell.GetCellWithCellId(20).CellInfo.BaseCell.craftId);
				Assert.DoesNotContain("HarvestCookingCraftChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void MixedDoughGoesToThePantryOrWaitsWhenThePantryIsFull()
		{
			using (Session session = StartNoticeClosed())
			{
				PickRecipe(session, 21, 0);
				Click(session, Dialog + "/Recipe/Have/MixButton");
				Tap(session, "cell:21");
				Click(session, Slider + "/SpeedUpButton");
				// Fills the pantry to capacity with item 602 after mixing. The harvest tap is then
				// refused with the storage-full slider.
				BoardStorageManager.Instance.StoreBoardItem(602, 17, true);
				Tap(session, "cell:21/CTA/CTACookingReady(Clone)");
				Assert.True(Shown("MainCanvas/StorageFullSlider"));
				Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(609));

				// Taking the 17 items back out makes room, and the same ready bubble then harvests
				// the dough, item 609.
				BoardStorageManager.Instance.UnstoreItem(602, 17);
				Tap(session, "cell:21/CTA/CTACookingReady(Clone)");
				Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(609));
				Assert.Contains("HarvestIngredientCraftChangeEventMessage", SentEvents(session));
			}
		}

		[Fact]
		public void TappingTheRipeGardenPutsItsPumpkinIntoThePantry()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:22");
				// After the harvest the garden cell's craft and product ids are both reset to 0.
				Assert.Equal(0, Cell.GetCellWithCellId(22).CellInfo.BaseCell.craftId);
				Assert.Equal(0, Cell.GetCellWithCellId(22).CellInfo.BaseCell.secondaryItemId);
				Assert.Equal(1, BoardStorageManager.Instance.GetNumberInStorage(603));
				Assert.True(Shown("MainCanvas/Doober"));
				// The harvest message is checked with the typed SentEvents after a 21-second wait,
				// the same wait the expansion tests use before they read typed messages.
				session.Wait(21);
				Assert.Equal(603, SentEvents<Belsavel.Crafting.HarvestCraftChangeEventMessage>(session).Single().productItemId);
			}
		}

		[Fact]
		public void AFullPantryLeavesTheGardenRipeAndSaysSo()
		{
			using (Session session = StartNoticeClosed())
			{
				// 5 stored items plus 15 fills the pantry's 20 slots, so the pumpkin can't be
				// stored.
				BoardStorageManager.Instance.StoreBoardItem(602, 15);
				Tap(session, "cell:22");
				Assert.True(Shown("MainCanvas/StorageFullSlider"));
				// The garden keeps craft 401, so it stays ripe and can be harvested once there is
				// room.
				Assert.Equal(401, Cell.GetCellWithCellId(22).CellInfo.BaseCell.craftId);
				Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(603));
				Assert.DoesNotContain("HarvestCraftChangeEventMessage", SentEvents(session));
			}
		}
	}
}
