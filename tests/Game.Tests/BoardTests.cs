/*
 * End-to-end tests that start the game against canned server data and drive it with simulated
 * taps, drags and button clicks. Each test checks both the board objects in the scene and the
 * change events the client sends back. Every test opens its session in a using block, so the
 * session is disposed even when an assertion fails. Between an action and its checks, session.Wait
 * or session.Frames lets the game run on, so dialogs, coroutines and outgoing events can happen.
 * Cells are addressed as "cell:<id>" paths and UI as scene paths. The xUnit collection "Engine"
 * keeps these tests from running in parallel with other tests in that collection.
 */
using System.Text.Json.Nodes;
using Belsavel.CellBoard;
using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Initialization;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using Belsavel.Shop;

namespace Game.Tests
{
	/// <summary>
	/// The cell board (server data: among others a counter (cell 1), a table (2), a flower pot (3) and a fountain waiting
	/// for its finishing tap (4) on a 12 by 10 floor of checkered tiles with brick walls, a window on wall 3,0; one flower pot
	/// in storage).
	/// </summary>
	[Collection("Engine")]
	public class BoardTests
	{
		/// <summary>
		/// The buy button of the item move view confirms a pending placement, and whether it is
		/// interactable shows if the current spot is accepted.
		/// </summary>
		const string BuyButton = "MainCanvas/ItemMoveView/BuyButton";

		/// <summary>
		/// Goes through the cell registry, so a cell taken off the board gives null here, as the
		/// storage test checks for cell 3.
		/// </summary>
		static Cell CellWithId(ulong id) { return CellRegistry.Instance.GetCellById(id); }

		[Fact]
		public void TheBoardLoadsOneObjectPerCellAndPreloadingFinishes()
		{
			using (Session session = StartBoard())
			{
				Assert.True(Object.FindObjectOfType<FeaturePreloader>().IsFinishedLoading);
				// Both id lists are sorted before comparing, so scene order does not matter, but a
				// missing or doubled cell object still fails.
				Assert.Equal(SharedBoard.Instance.Cells.Select(c => c.BaseCell.cellId).OrderBy(id => id), Object.FindObjectsOfType<Cell>().Select(c => c.CellId).OrderBy(id => id));
				Assert.Equal(161, CellWithId(3).ItemId);
				Assert.Equal(new Vector3(5, 0, 3), CellWithId(2).transform.localPosition);
				Assert.NotNull(Player.Screen.Find("Board/Ground 1/FloorCheckered(Clone)"));
				Assert.Equal(22, Object.FindObjectsOfType<WallBlock>().Length);
				// The wall decoration is found under its wall by path, and 421 is the window the
				// server data puts on wall 3,0.
				Assert.Equal(421, Player.Screen.Find("Board/Wall 3,0 AlongX/WallDeco 3,0 AlongX").GetComponent<WallDecoBlock>().ItemId);
			}
		}

		[Fact]
		public void ABoardWithNoCellsStillFinishesPreloading()
		{
			// The Board model's cells are replaced with an empty JSON array before the game
			// starts, so nothing is placed.
			using (Session session = Engine.StartGame(null, Engine.ServerData(models => Engine.Model(models, "Board")["cells"] = new JsonArray())))
			{
				session.Wait(3);
				Assert.Equal(Scenes.Game, Application.loadedLevelName);
				Assert.Empty(Object.FindObjectsOfType<Cell>());
				// Preloading must still report finished when there was nothing to load.
				Assert.True(Object.FindObjectOfType<FeaturePreloader>().IsFinishedLoading);
			}
		}

		[Fact]
		public void TappingCellsSelectsOneAtATimeTheFloorDeselectsAndABuildingsBubbleFinishesIt()
		{
			using (Session session = StartBoard())
			{
				// Selection is exclusive: selecting cell 2 clears cell 1, and tapping the bare
				// floor clears cell 2.
				Fingers.Tap(session, "cell:1");
				Assert.True(SelectionManager.Instance.IsSelected(CellWithId(1).gameObject));
				Fingers.Tap(session, "cell:2");
				Assert.True(SelectionManager.Instance.IsSelected(CellWithId(2).gameObject));
				Assert.False(SelectionManager.Instance.IsSelected(CellWithId(1).gameObject));
				Fingers.Tap(session, "Board/Ground 1");
				Assert.False(SelectionManager.Instance.IsSelected(CellWithId(2).gameObject));

				// The first-time tutorial hides the bubbles while it runs; they come back when it gives them back.
				CTABehaviour.EnableCTAs();
				// Gives the fountain's bubble time to appear before it is tapped by path.
				session.Wait(0.5f);
				Fingers.Tap(session, "cell:4/CTA/CTABuildingReady(Clone)");
				Assert.False(((AppCell)CellWithId(4)).NeedsTap);
				// The long wait lets the event go out before the sent events are read, and Single
				// also fails if the tap was reported twice.
				session.Wait(21);
				Assert.Equal(181, SentEvents<TapOnConstructedCellChangeEventMessage>(session).Single().itemId);
			}
		}

		[Fact]
		public void BuyingANewItemPlacesItSpendsTheCoinsAndTellsTheServer()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				// A newly bought cell is expected to take the next id after the highest existing
				// one, highestId + 1.
				ulong highestId = SharedBoard.Instance.Cells.Max(c => c.BaseCell.cellId);
				new ShopViewController().OnItemTapped(162);
				session.Wait(0.5f);
				Cell palm = Object.FindObjectsOfType<Cell>().Single(c => c.ItemId == 162);
				// Before Buy is clicked, the palm is on the board but not yet purchased.
				Assert.False(BoardManager.Instance.IsAlreadyPurchasedCell(palm));

				Player.Screen.Click(BuyButton);
				session.Wait(21);
				// The palm (item 162) costs 150 coins, taken only once the purchase is confirmed.
				Assert.Equal(cash - 150, Cash);
				Assert.True(BoardManager.Instance.IsAlreadyPurchasedCell(palm));
				AddCellChangeEventMessage added = SentEvents<AddCellChangeEventMessage>(session).Single();
				Assert.Equal(162, added.itemId);
				Assert.Equal(highestId + 1, added.cellChangeEventMessage.cellId);
			}
		}

		[Fact]
		public void AnItemFromStorageIsPlacedWithoutPayingAndTheServerHearsItUnstored()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				// Item 161 is the flower pot that has one copy in storage, so placing it costs
				// nothing and empties storage to 0.
				new ShopViewController().OnItemTapped(161);
				session.Wait(0.5f);
				Player.Screen.Click(BuyButton);
				session.Wait(21);
				Assert.Equal(cash, Cash);
				Assert.Equal(0, BoardStorageManager.Instance.GetNumberInStorage(161));
				Assert.Equal(161, SentEvents<UnstoreCellChangeEventMessage>(session).Single().itemId);
				// An unstored item must not also be reported as a new cell.
				Assert.Empty(SentEvents<AddCellChangeEventMessage>(session));
			}
		}

		[Fact]
		public void ANewItemCanOnlyBeBoughtOnAFreeSlotOfTheFloor()
		{
			using (Session session = StartBoard())
			{
				new ShopViewController().OnItemTapped(162);
				session.Wait(0.5f);
				string palm = "cell:" + Object.FindObjectsOfType<Cell>().Single(c => c.ItemId == 162).CellId;
				// The first two targets leave the buy button disabled and the third enables it, so
				// the button follows every drag.
				Fingers.Drag(session, palm, 2, 0);
				Assert.False(Player.Screen.Find(BuyButton).GetComponent<UnityEngine.UI.Button>().interactable);
				Fingers.Drag(session, palm, 12, 0);
				Assert.False(Player.Screen.Find(BuyButton).GetComponent<UnityEngine.UI.Button>().interactable);
				Fingers.Drag(session, palm, 0, 5);
				Assert.True(Player.Screen.Find(BuyButton).GetComponent<UnityEngine.UI.Button>().interactable);
			}
		}

		[Fact]
		public void BuyingWithoutEnoughCoinsShowsTheMessageAndPlacesNothing()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				int cells = SharedBoard.Instance.Cells.Count;
				// Item 171 costs more than the starting coins.
				new ShopViewController().OnItemTapped(171);
				session.Wait(0.5f);
				Player.Screen.Click(BuyButton);
				// Ten frames let the message dialog open before its text is read.
				session.Frames(10);
				Assert.Equal("Not enough coins!", Text("MainCanvas/MessageDialog/Message"));
				Assert.Equal(cash, Cash);
				// A refused purchase must leave both cash and the cell count unchanged.
				Assert.Equal(cells, SharedBoard.Instance.Cells.Count);
			}
		}

		[Fact]
		public void APlacedItemIsMovedTurnedStoredAndSold()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				GameModeManager.Instance.EnableGameMode<BoardDesignMode>();
				Fingers.Tap(session, "cell:2");
				// In design mode, tapping a cell enters item edit mode.
				Assert.True(GameMode.IsActive(typeof(EditableItemEditMode)));
				Fingers.Drag(session, "cell:2", 6, 4);
				Player.Screen.Click("MainCanvas/ItemEditView/RotateButton");
				// Tapping another cell leaves edit mode and returns to design mode, which commits
				// the move and turn.
				Fingers.Tap(session, "cell:1");
				Assert.True(GameMode.IsActive(typeof(BoardDesignMode)));
				CellMessage table = SharedBoard.Instance.GetCellById(2).BaseCell;
				// The client rotation is converted to the server form, so the table should read x
				// 6, z 4, rotation 90.
				Assert.Equal(new[] { 6, 4, 90 }, new[] { table.ServerX, table.ServerZ, table.Rotation.ClientToServerRotation() });

				Fingers.Tap(session, "cell:3");
				Player.Screen.Click("MainCanvas/ItemEditView/StoreButton");
				session.Wait(0.5f);
				// Storage goes from 1 to 2: the pot already stored plus cell 3.
				Assert.Equal(2, BoardStorageManager.Instance.GetNumberInStorage(161));
				Assert.Null(CellWithId(3));

				Fingers.Tap(session, "cell:2");
				Player.Screen.Click("MainCanvas/ItemEditView/SellButton");
				session.Frames(10);
				Player.Screen.Click("MainCanvas/ConfirmSellDialog/SellButton");
				session.Wait(21);
				// The table sells for 40 coins.
				Assert.Equal(cash + 40, Cash);
				Assert.Null(SharedBoard.Instance.GetCellById(2));
				MoveCellChangeEventMessage moved = SentEvents<MoveCellChangeEventMessage>(session).Single();
				Assert.Equal(new[] { 6, 4, 90 }, new[] { moved.targetX, moved.targetZ, moved.targetRotation });
				// Exactly one event each for the move, the store and the sale, matched to cells 3
				// and 2.
				Assert.Equal(3UL, SentEvents<StoreCellChangeEventMessage>(session).Single().cellChangeEventMessage.cellId);
				Assert.Equal(2UL, SentEvents<SellCellChangeEventMessage>(session).Single().cellChangeEventMessage.cellId);
			}
		}

		[Fact]
		public void ASaleCancelledEarlierIsNotSoldWithTheNextConfirmedSale()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				GameModeManager.Instance.EnableGameMode<BoardDesignMode>();
				Fingers.Tap(session, "cell:1");
				Player.Screen.Click("MainCanvas/ItemEditView/SellButton");
				session.Frames(10);
				// Cancelling must drop the pending sale of cell 1.
				Player.Screen.Click("MainCanvas/ConfirmSellDialog/CancelButton");
				session.Frames(10);
				Fingers.Tap(session, "cell:2");
				// Two taps are needed: the first leaves cell 1's edit mode for design mode, as in
				// the test above, and the second selects cell 2.
				Fingers.Tap(session, "cell:2");
				Player.Screen.Click("MainCanvas/ItemEditView/SellButton");
				session.Frames(10);
				Player.Screen.Click("MainCanvas/ConfirmSellDialog/SellButton");
				session.Frames(10);
				Assert.NotNull(SharedBoard.Instance.GetCellById(1));
				Assert.Null(SharedBoard.Instance.GetCellById(2));
				// Only the table's 40 coins are added, and cell 1 survives the confirmed sale.
				Assert.Equal(cash + 40, Cash);
				Assert.True(GameMode.IsActive(typeof(BoardDesignMode)));
			}
		}

		[Fact]
		public void AFloorTileAWallAndAWallDecorationArePlaced()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				var shop = new ShopViewController();
				shop.OnItemTapped(402);
				// A floor tile from the shop switches to ground edit mode, where tapping the
				// ground lays it.
				Assert.True(GameMode.IsActive(typeof(GroundEditMode)));
				Fingers.Tap(session, "Board/Ground 1");
				Assert.NotNull(Player.Screen.Find("Board/Ground 1/FloorWood(Clone)"));

				shop.OnItemTapped(412);
				// A wall from the shop switches to wall edit mode, where tapping a wall replaces
				// it.
				Assert.True(GameMode.IsActive(typeof(WallEditMode)));
				Fingers.Tap(session, "Board/Wall 5,0 AlongX");
				Assert.Equal(412, Player.Screen.Find("Board/Wall 5,0 AlongX").GetComponent<WallBlock>().ItemId);

				// Leaving wall edit mode makes the wall decoration go through the buy flow with
				// the buy button.
				GameModeManager.Instance.DisableCurrentGameMode();
				shop.OnItemTapped(422);
				session.Wait(0.5f);
				Player.Screen.Click(BuyButton);
				session.Wait(21);
				Assert.Equal(422, Player.Screen.Find("Board/Wall 0,0 AlongX").GetComponent<WallBlock>().Decoration.ItemId);
				// The three prices add up to 195 coins taken from cash.
				Assert.Equal(cash - 60 - 45 - 90, Cash);
				Assert.Equal(402, SentEvents<SwitchGroundTileChangeEventMessage>(session).Single().tileId);
				Assert.Equal(412, SentEvents<SwitchWallChangeEventMessage>(session).Single().itemId);
				Assert.Equal(422, SentEvents<AddWallDecoChangeEventMessage>(session).Single().itemId);
			}
		}

		[Fact]
		public void AFloorTileThatCannotBeAffordedIsNotLaid()
		{
			using (Session session = StartBoard())
			{
				// Spending all but 20 coins leaves too few for the wood floor.
				CurrencyManager.Instance.SpendCurrency(Cash - 20, CurrencyManager.CurrencyType.CASH);
				new ShopViewController().OnItemTapped(402);
				Fingers.Tap(session, "Board/Ground 1");
				// The ground keeps its checkered tile (401), and no coins are spent.
				Assert.Equal(401, Object.FindObjectOfType<GroundBlock>().TileID);
				Assert.Equal(20, Cash);
				Assert.Equal("Not enough coins!", Text("MainCanvas/MessageDialog/Message"));
			}
		}

		[Fact]
		public void CallToActionBubblesHideAndComeBack()
		{
			using (Session session = StartBoard())
			{
				// The first-time tutorial may hide the bubbles while it runs; the fountain's shows once they are given back.
				CTABehaviour.EnableCTAs();
				session.Wait(0.5f);
				// The same bubble object is kept across disable and enable, so the CTAs are hidden
				// and shown again, not destroyed and rebuilt.
				GameObject bubble = Fingers.Find("cell:4/CTA/CTABuildingReady(Clone)");
				CTABehaviour.DisableCTAs();
				Assert.False(bubble.activeInHierarchy);
				CTABehaviour.EnableCTAs();
				Assert.True(bubble.activeInHierarchy);
			}
		}
	}
}
