/*
 * Drives the shop, the coin and gem panel and in-app gem purchases through the screen, then checks
 * the visible labels, the player's coins and gems, and what the server received. Each test starts
 * its own session, and every count it asserts rests on the start of 500 coins and 25 gems. Gem
 * purchases succeed only when BillingStandIn.PayNextPurchase is set before the click, and then the
 * server method named in Verify must be called before any gems are added. ServerDataWith builds
 * edited server data, either to start a session with or to restart the server mid-test. ItemCell
 * and the two-argument Shown locate shop cells by their visible name.
 */
using System.Text.Json.Nodes;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Initialization;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Shop;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>The shop, the coin and gem shop and in-app purchases, from the HUD, against the server and billing stand-ins.</summary>
	[Collection("Engine")]
	public class ShopTests
	{
		const string Shop = "MainCanvas/ShopSlider";
		const string CurrencyShop = "MainCanvas/CurrencyShopDialog";
		/// <summary>
		/// The server method name that tests look for in ReceivedMethods to tell whether a gem
		/// purchase was sent for verification.
		/// </summary>
		const string Verify = "processProtobufAndroidMarketTransactions";

		[Fact]
		public void TheShopListsCategoriesAndPricedLockedAndNewItemsAndOpensTheLockedDialog()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/ShopButton");
				// Category children are named by their index, so 0 is the first category and 2 the
				// third.
				Assert.Equal("Featured", Text(Shop + "/Categories/0/Name"));
				// The third category has exactly one unseen item, the Rose Bush, so its badge
				// shows 1.
				Assert.Equal("1", Text(Shop + "/Categories/2/NewBadge/Count"));

				Player.Screen.Toggle(Shop + "/Categories/2", true);
				session.Wait(1);
				Assert.Equal("120", Text(ItemCell("Rose Bush") + "/Price/Amount"));
				Assert.True(Shown(ItemCell("Rose Bush"), "New"));
				// A chandelier above the player's level shows only a lock with the level needed
				// and no price.
				Assert.Equal("Level 6", Text(ItemCell("Crystal Chandelier") + "/Locked/Level"));
				Assert.Equal("Level 5", Text(ItemCell("Cake Display") + "/Locked/Level"));

				Player.Screen.Toggle(ItemCell("Crystal Chandelier"), true);
				session.Wait(1);
				Assert.Equal("Unlock Crystal Chandelier when you reach Level 6!", Text("MainCanvas/ShopItemLockedDialog/Description"));
				Click(session, "MainCanvas/ShopItemLockedDialog/CloseButton");
				Player.Screen.Toggle(ItemCell("Cake Display"), true);
				session.Wait(1);
				// The wording "Unlock more" differs from the chandelier's text, so the dialog
				// words an item that is level-locked this way differently from one that is only
				// locked.
				Assert.Equal("Unlock more Cake Display when you reach Level 5!", Text("MainCanvas/ShopItemLockedDialog/Description"));
				Click(session, "MainCanvas/ShopItemLockedDialog/CloseButton");

				// Leaving the category marks its items seen: the badge is gone when it is shown again.
				Player.Screen.Toggle(Shop + "/Categories/1", true);
				session.Wait(1);
				Player.Screen.Toggle(Shop + "/Categories/2", true);
				session.Wait(1);
				Assert.False(Shown(ItemCell("Rose Bush"), "New"));
				Click(session, Shop + "/CloseButton");
				// Screen.Find throws ArgumentException once the shop is closed, which is the same
				// signal Play.Shown reads as not shown.
				Assert.Throws<System.ArgumentException>(() => Player.Screen.Find(Shop));
			}
		}

		[Fact]
		public void TappingAnUnlockedShopItemStartsPlacingIt()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/ShopButton");
				Player.Screen.Toggle(Shop + "/Categories/2", true);
				session.Wait(1);
				Player.Screen.Toggle(ItemCell("Rose Bush"), true);
				session.Wait(1);
				// The board's placing view is up, the shop has slid aside, and nothing is charged until Buy.
				Assert.NotNull(Player.Screen.Find("MainCanvas/ItemMoveView/BuyButton"));
				// While the item is being placed, the shop stays open but in its edit state.
				Assert.True(Player.Screen.Find(Shop).GetComponent<ShopView>().IsInEditState());
				// Cash is still the starting 500, because placing the item alone charges nothing.
				Assert.Equal(500, UserInfo.Instance.Cash);
				// It starts beside the board's other decoration, the Flower Pot at 7,5.
				CellMessage rose = Object.FindObjectsOfType<Cell>().Single(c => c.ItemId == 163).CellInfo.BaseCell;
				Assert.Equal("8,5", rose.ServerX + "," + rose.ServerZ);
				Click(session, Shop + "/CloseButton");
			}
		}

		[Fact]
		public void BuyingCoinsSpendsGemsAddsCoinsTellsTheServerAndFliesTheCoins()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/CoinButton");
				string cell = CurrencyShop + "/Container/CoinSlot2/CurrencyShopCoinCell(Clone)";
				Assert.Equal("Pile of Coins", Text(cell + "/Name"));
				Assert.Equal("220", Text(cell + "/Amount"));
				Assert.Equal("20", Text(cell + "/BuyButton/Cost"));

				Click(session, cell + "/BuyButton");
				// 500 + 220 = 720 coins and 25 − 20 = 5 gems, so the price and the amount shown on
				// the cell are exactly what is applied.
				Assert.Equal(720, UserInfo.Instance.Cash);
				Assert.Equal(5, UserInfo.Instance.FavorAmount);
				Assert.Equal("+220 Coins!", Text("MainCanvas/CurrencyShopConfirmationDialog/Purchased"));

				Player.Screen.Click("MainCanvas/CurrencyShopConfirmationDialog/OkButton");
				session.Wait(0.6f);
				Assert.NotEmpty(Object.FindObjectsOfType<CurrencyShopAnimatedCoinView>());
				// While the coins fly, the panel's CanvasGroup blocks input, and after 5 s the
				// coins are gone and input is allowed again.
				Assert.False(Player.Screen.Find(CurrencyShop).GetComponent<CanvasGroup>().interactable);
				session.Wait(5);
				Assert.Empty(Object.FindObjectsOfType<CurrencyShopAnimatedCoinView>());
				Assert.True(Player.Screen.Find(CurrencyShop).GetComponent<CanvasGroup>().interactable);
				Assert.Equal("720", Text(CurrencyShop + "/CoinHud/Amount"));

				// Waiting 21 s lets the queued change events reach the server before they are
				// read.
				session.Wait(21);
				Assert.Equal(902, SentEvents<BuyItemChangeEventMessage>(session).Single().itemId);
			}
		}

		[Fact]
		public void BuyingCoinsWithoutEnoughGemsSaysOhDarnAndSpendsNothing()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/CoinButton");
				// The third coin package costs more than the 25 gems owned, so the purchase is
				// refused before anything is spent.
				Click(session, CurrencyShop + "/Container/CoinSlot3/CurrencyShopCoinCell(Clone)/BuyButton");
				Assert.Equal("Oh Darn!", Text("MainCanvas/MessageDialog/Header"));
				Assert.Equal("You do not have enough gems.", Text("MainCanvas/MessageDialog/Message"));
				Assert.Equal(500, UserInfo.Instance.Cash);
				Assert.Equal(25, UserInfo.Instance.FavorAmount);
				session.Wait(21);
				Assert.Empty(SentEvents<BuyItemChangeEventMessage>(session));
			}
		}

		[Fact]
		public void GemPackagesComeFromTheServersStoreProductsWithTheStoresPrices()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/GemButton");
				string cell = CurrencyShop + "/Container/GemSlot1/CurrencyShopGemCell(Clone)";
				Assert.Equal("Handful of Gems", Text(cell + "/Name"));
				Assert.Equal("10", Text(cell + "/Amount"));
				Assert.Equal("USD0.99", Text(cell + "/BuyButton/Cost"));
				Assert.Equal("Chest of Gems", Text(CurrencyShop + "/Container/GemSlot4/CurrencyShopGemSpecialCell(Clone)/Name"));
			}
		}

		[Fact]
		public void AnUnpaidGemPurchaseGrantsNothingAndTheShopReturnsToNormal()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/GemButton");
				string button = CurrencyShop + "/Container/GemSlot1/CurrencyShopGemCell(Clone)/BuyButton";
				Player.Screen.Click(button);
				// The button locks while the purchase is pending, and since PayNextPurchase is not
				// set, billing does not pay and the button unlocks again with the gems unchanged.
				Assert.False(Player.Screen.Find(button).GetComponent<Button>().interactable);
				session.Wait(2);
				Assert.Equal(25, UserInfo.Instance.FavorAmount);
				Assert.True(Player.Screen.Find(button).GetComponent<Button>().interactable);
				Assert.DoesNotContain(Verify, session.Server.ReceivedMethods);
			}
		}

		[Fact]
		public void APaidGemPurchaseIsVerifiedByTheServerBeforeTheGemsAreAdded()
		{
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/GemButton");
				BillingStandIn.PayNextPurchase = true;
				Player.Screen.Click(CurrencyShop + "/Container/GemSlot2/CurrencyShopGemCell(Clone)/BuyButton");
				session.Wait(0.5f);
				// Half a second after the click the gems are not yet added, because they wait for
				// the server's verification: 25 + 55 = 80.
				Assert.Equal(25, UserInfo.Instance.FavorAmount);
				session.Wait(2);
				Assert.Contains(Verify, session.Server.ReceivedMethods);
				Assert.Equal(80, UserInfo.Instance.FavorAmount);
				Assert.Equal("+55 Gems!", Text("MainCanvas/CurrencyShopConfirmationDialog/Purchased"));
			}
		}

		[Fact]
		public void APaidPurchaseOfAProductTheServerNoLongerSellsIsRefusedAndGrantsNothing()
		{
			// The edited data is used only by the second server started below, while the session
			// begins with the default data that still lists the product.
			string data = ServerDataWith(products => products.RemoveAt(0));
			using (Session session = StartBoard())
			{
				Click(session, "MainCanvas/HUDRootView/GemButton");
				// The server withdraws gems_tier1 after the game has listed it.
				session.StopServer();
				// The new server is created at the same address the game is configured to connect
				// to, so the game's next call reaches it.
				using (var server = new GameServer.GameServer(AppConfig.Instance.ApiConnectUrl, data))
				{
					BillingStandIn.PayNextPurchase = true;
					Player.Screen.Click(CurrencyShop + "/Container/GemSlot1/CurrencyShopGemCell(Clone)/BuyButton");
					session.Wait(3);
					Assert.Contains(Verify, server.ReceivedMethods);
					Assert.Equal(25, UserInfo.Instance.FavorAmount);
					Assert.Equal("Oh Darn!", Text("MainCanvas/MessageDialog/Header"));
					Assert.Equal("We could not verify this purchase: no store product gems_tier1", Text("MainCanvas/MessageDialog/Message"));
				}
			}
		}

		[Fact]
		public void AnEmptyProductListStillOpensTheGemPanelWithEmptySlotsThatSellNothing()
		{
			// StartBoard takes no server data, so the game is started directly and the test waits
			// 3 s for the board itself.
			using (Session session = Engine.StartGame(null, ServerDataWith(products => products.Clear())))
			{
				session.Wait(3);
				Click(session, "MainCanvas/HUDRootView/GemButton");
				string cell = CurrencyShop + "/Container/GemSlot1/CurrencyShopGemCell(Clone)";
				Assert.Equal("", Text(cell + "/Name"));
				BillingStandIn.PayNextPurchase = true;
				Player.Screen.Click(cell + "/BuyButton");
				session.Wait(2);
				// The flag lives on the type, not on the session, so it is cleared here, after the
				// click that did not reach billing.
				BillingStandIn.PayNextPurchase = false;
				Assert.Equal(25, UserInfo.Instance.FavorAmount);
				Assert.True(Player.Screen.Find(cell + "/BuyButton").GetComponent<Button>().interactable);
				Assert.DoesNotContain(Verify, session.Server.ReceivedMethods);
			}
		}

		[Fact]
		public void TheQAGemPackageGrantsNothing()
		{
			using (Session session = StartBoard())
			{
				string error = null;
				bool succeeded = false;
				// The first callback sets succeeded and the second records the error message; the
				// package must report an error and leave the gems at 25.
				new QAFavorPackage("gems_tier4").Purchase(m => succeeded = true, m => error = m, () => { });
				Assert.False(succeeded);
				Assert.NotNull(error);
				Assert.Equal(25, UserInfo.Instance.FavorAmount);
			}
		}

		[Fact]
		public void AShortfallOfCoinsIsPricedInGemsFromTheCheapestCoinPackages()
		{
			using (Session session = StartBoard())
			{
				// 1000 coins missing (500 owned of 1500): a chest (600) and two piles (2 x 220) for 50 + 2 x 20 gems.
				var part = new ConstructableCurrencyPart(1, 1500, CurrencyManager.CurrencyType.CASH);
				// The cost 90 comes from 50 for the chest plus 2 × 20 for the piles, and granting
				// them gives 500 + 600 + 440 = 1540 coins.
				Assert.Equal(90, part.BuyNowFavorCost);
				Assert.Equal(new[] { "903x1", "902x2" }, part.PurchaseItemList.Select(i => i.itemId + "x" + i.quantity));
				part.GrantAll();
				Assert.Equal(1540, UserInfo.Instance.Cash);
				// Once the coins are granted, nothing is missing and the cost falls to 0.
				Assert.Equal(0, part.BuyNowFavorCost);
			}
		}

		/// <summary>A copy of the server stand-in's data with its store products changed.</summary>
		static string ServerDataWith(System.Action<JsonArray> changeProducts)
		{
			// The edit runs on the products array of the "StoreProductList" model, and the file is
			// written to a fresh data folder.
			return Engine.ServerData(models => changeProducts(Engine.Model(models, "StoreProductList")["products"].AsArray()));
		}

		/// <summary>Whether the child of the object at the path is shown.</summary>
		static bool Shown(string path, string child)
		{
			// Unlike Play.Shown, this checks whether the child is active in the hierarchy, so a
			// child that exists but is hidden counts as not shown.
			return Player.Screen.Find(path).Find(child).gameObject.activeInHierarchy;
		}

		/// <summary>The path of the shop's item cell showing the item's name.</summary>
		static string ItemCell(string name)
		{
			// The item cells are searched in the order they are listed, and the first cell whose
			// Name label matches exactly is returned.
			foreach (Transform cell in Player.Screen.Find(Shop + "/Items"))
			{
				Transform label = cell.Find("Name");
				if (label != null && label.GetComponent<Text>().text == name) return Shop + "/Items/" + cell.name;
			}
			// It throws the same exception type that Screen.Find throws for a missing path.
			throw new System.ArgumentException("No shop item " + name);
		}
	}
}
