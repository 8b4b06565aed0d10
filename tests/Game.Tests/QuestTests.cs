/*
 * Plays quests through the UI and checks task progress, skips paid in gems, rewards, level-ups and
 * the new-player tutorial, including what reaches the server and what survives a restart. Small
 * helpers open the quest log at a titled quest, skip its open tasks, and close queued dialogs
 * until an expected one shows. Tests chain these helpers, so a helper call often leaves the log
 * closed. Tests that restart give both sessions one data path, so the second start loads what the
 * first saved.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Energy;
using Belsavel.Items;
using Belsavel.Quests;
using Belsavel.Shop;
using Belsavel.Tutorials;
using Belsavel.Game.ChangeEvents;
using Belsavel.UI;

namespace Game.Tests
{
	/// <summary>
	/// Quests, rewards and levelling up (server data: quest 1 "Fresh Out of the Oven": buy 3 flour (action: the farm
	/// stand), bake anything; 100 coins and 60 XP. Quest 2 "Open for Business" after it: unlock strawberries, discover a
	/// recipe, tap 2 loot customers (action: the potted palm in the shop); gems, energy, a flower pot, the
	/// rose bush and craft 301. Quest 3 "Room to Grow" started. Level 3 with 40 XP, levels end at 10, 30, 60, 100, 150,
	/// 250 XP; 500 coins, 25 gems).
	/// </summary>
	[Collection("Engine")]
	public class QuestTests
	{
		/// <summary>
		/// Path of the quest log; its Name child shows the selected quest and its TaskList child
		/// holds that quest's tasks.
		/// </summary>
		const string Log = "MainCanvas/QuestDialog";
		/// <summary>
		/// Items of the grocer popup's first shop: in these tests Item0 buys flour, Item1 buys eggs
		/// and Item2 unlocks strawberries.
		/// </summary>
		const string Farm = "MainCanvas/GrocerPopup/Shops/Content/0/Items";

		/// <summary>Starts the game as the Player's --new-player does: the server's user has not played the tutorial yet.</summary>
		static Session StartNewPlayer(string dataPath)
		{
			// New-player data has the server report that the tutorial has not been played; the
			// three-second wait lets the game load before the test reads the screen.
			Session session = Engine.StartGame(dataPath, Session.NewPlayerData(dataPath));
			session.Wait(3);
			return session;
		}

		/// <summary>Opens the quest log and picks the quest of that title in its list.</summary>
		static void OpenQuest(Session session, string title)
		{
			// Opens the log only when it is closed, so calling this with the log already open just
			// changes the selection.
			if (!Shown(Log)) Click(session, "MainCanvas/HUDRootView/QuestButton");
			// Selects list entries from the top, one at a time, until the header shows the title;
			// this relies on the title being in the list, and the half-second wait lets the header
			// update after each toggle.
			for (int i = 0; Text(Log + "/Name") != title; i++)
			{
				Player.Screen.Toggle(Log + "/QuestList/" + i + "/Toggle", true);
				session.Wait(0.5f);
			}
		}

		/// <summary>Skips every open task of the quest for gems, from the quest log.</summary>
		static void SkipQuest(Session session, string title)
		{
			OpenQuest(session, title);
			// The task count is read once, before any skip.
			int tasks = Player.Screen.Find(Log + "/TaskList").childCount;
			for (int i = 0; i < tasks; i++)
				if (Shown(Log + "/TaskList/" + i + "/Buttons/SkipButton")) Click(session, Log + "/TaskList/" + i + "/Buttons/SkipButton");
			// Closing the log here means every caller of SkipQuest continues with the log closed.
			Click(session, Log + "/CloseButton");
		}

		/// <summary>Closes the dialogs queued before the one at PATH (with that text, when given) until it shows.</summary>
		static void CloseUntil(Session session, string path, string text = null)
		{
			string[] closers = { "MainCanvas/RateThisGameDialog/LaterButton", "MainCanvas/QuestIntroDialog/CloseButton", Log + "/CloseButton" };
			// Runs at most 20 rounds; if the dialog never shows, the loop simply ends and the
			// caller's next assertion reports it.
			for (int i = 0; i < 20 && !(Shown(path) && (text == null || Text(path) == text)); i++)
			{
				// Clicks the first closer that is on screen, clearing the dialogs queued in front;
				// when none is up yet, it waits half a second for the next dialog.
				string closer = closers.FirstOrDefault(Shown);
				if (closer != null) Click(session, closer);
				else session.Wait(0.5f);
			}
		}

		[Fact]
		public void PlayAdvancesTasksAndACompletedQuestPaysShowsTheBannerAndStartsTheNext()
		{
			using (Session session = StartNoticeClosed())
			{
				Tap(session, "cell:10");
				// Three flour buys complete task 0 of quest 1.
				for (int i = 0; i < 3; i++) Click(session, Farm + "/Item0/BuyButton");
				// The strawberries are unlocked here, before quest 2 exists; the recount further
				// down depends on that.
				Click(session, Farm + "/Item2/UnlockButton");
				Click(session, "MainCanvas/GrocerPopup/CloseButton");

				OpenQuest(session, "Fresh Out of the Oven");
				Assert.Equal("3/3", Text(Log + "/TaskList/0/Progress"));
				// Skipping the bake task finishes quest 1.
				Click(session, Log + "/TaskList/1/Buttons/SkipButton");
				CloseUntil(session, "MainCanvas/QuestCompleteSlider/Name");
				Assert.Equal("Fresh Out of the Oven", Text("MainCanvas/QuestCompleteSlider/Name"));
				// The starting 500 coins, less the 30 and 50 spent at the stand, plus the quest's
				// 100: 520.
				Assert.Equal(500 - 30 - 50 + 100, Currency(CurrencyManager.CurrencyType.CASH));
				// The starting 40 XP plus the quest's 60.
				Assert.Equal(100, UserInfo.Instance.Experience);

				// Quest 2 starts and recounts its purchase task from the board: the strawberries were unlocked before.
				IQuest next = QuestManager.Instance.GetActiveQuests()[2];
				Assert.True(next.Tasks[0].IsComplete());
				// The 25 s wait lets the queued change events reach the server before they are
				// read.
				session.Wait(25);
				Assert.Equal(1, SentEvents<CompleteQuestChangeEventMessage>(session).Single().questId);
				Assert.Contains(SentEvents<StartQuestChangeEventMessage>(session), e => e.questId == 2);
				// The banner and other dialogs come before quest 2's intro, so they are closed
				// until its title shows.
				CloseUntil(session, "MainCanvas/QuestIntroDialog/Title", "Open for Business");
				Assert.Equal("Decorate for your guests and find new recipes.", Text("MainCanvas/QuestIntroDialog/Description"));
			}
		}

		[Fact]
		public void ATasksProgressIsKeptAtTheNextStart()
		{
			string data = Engine.NewDataPath();
			using (Session session = StartNoticeClosed(data))
			{
				Tap(session, "cell:10");
				Click(session, Farm + "/Item0/BuyButton");
				Click(session, "MainCanvas/GrocerPopup/CloseButton");
			}
			using (Session session = StartNoticeClosed(data))
			{
				OpenQuest(session, "Fresh Out of the Oven");
				// The single flour bought in the first session is still counted.
				Assert.Equal("1/3", Text(Log + "/TaskList/0/Progress"));
			}
		}

		[Fact]
		public void TheQuestLogSwitchesQuestsSkipsForGemsRunsTaskActionsAndSaysWhenNothingIsLeft()
		{
			using (Session session = StartNoticeClosed())
			{
				OpenQuest(session, "Room to Grow");
				// Choosing another quest swaps the task list: quest 3's first task reads 0/200 and
				// quest 1's reads 0/3.
				Assert.Equal("0/200", Text(Log + "/TaskList/0/Progress"));
				OpenQuest(session, "Fresh Out of the Oven");
				Assert.Equal("0/3", Text(Log + "/TaskList/0/Progress"));

				Vector3 camera = Camera.main.transform.position;
				// A task's action closes the log, puts a bouncing arrow on the farm stand (cell
				// 10) and moves the camera.
				Click(session, Log + "/TaskList/0/Buttons/ActionButton");
				Assert.False(Shown(Log));
				Assert.NotNull(CellRegistry.Instance.GetCellById(10).GetComponent<BouncingArrowBehaviour>());
				Assert.NotEqual(camera, Camera.main.transform.position);

				SkipQuest(session, "Fresh Out of the Oven");
				// Skipping quest 1 took 5 of the 25 gems.
				Assert.Equal(20, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				OpenQuest(session, "Open for Business");
				// Task 2 of quest 2 has its action open the shop, with an arrow on the Potted
				// Palm.
				Click(session, Log + "/TaskList/2/Buttons/ActionButton");
				Assert.Equal("Potted Palm", Text("MainCanvas/ShopSlider/Items/0/Name"));
				Assert.True(Shown("MainCanvas/ShopSlider/Items/0/BouncingArrow"));
				Click(session, "MainCanvas/ShopSlider/CloseButton");
				session.Wait(25);
				// By now only quest 1's two skips, tasks 0 and 1, have been sent.
				Assert.Equal(new[] { 0, 1 }, SentEvents<SkipQuestTaskChangeEventMessage>(session).Select(e => e.taskIndex));

				// Starting the expansion pays quest 3's coins and flour; with every quest done the HUD says so.
				SkipQuest(session, "Open for Business");
				Tap(session, "Board/Expansion 2");
				Click(session, "MainCanvas/HUDRootView/HUDViewManager/ExpansionSlider/ExpandButton");
				Click(session, "MainCanvas/HUDRootView/QuestButton");
				Assert.Equal("You have nothing on your to-do list! Relax and enjoy yourself.", Text("MainCanvas/MessageDialog/Message"));
			}
		}

		[Fact]
		public void ASkipThatCompletesItsQuestSelectsAQuestThatRemains()
		{
			using (Session session = StartNoticeClosed())
			{
				OpenQuest(session, "Fresh Out of the Oven");
				Click(session, Log + "/TaskList/0/Buttons/SkipButton");
				Click(session, Log + "/TaskList/1/Buttons/SkipButton");
				// Skipping the last task completes quest 1, and the log switches to quest 2
				// instead of closing, with quest 2's tasks in the list.
				Assert.Equal("Open for Business", Text(Log + "/Name"));
				Assert.Equal("Discover a recipe", Text(Log + "/TaskList/1/Title"));
			}
		}

		[Fact]
		public void SkippingWithoutEnoughGemsSpendsNothingAndTellsTheServerNothing()
		{
			using (Session session = StartNoticeClosed())
			{
				// Leaves 1 of the 25 gems, which is too few for the skip.
				CurrencyManager.Instance.SpendCurrency(24, CurrencyManager.CurrencyType.FAVORPOINTS);
				OpenQuest(session, "Fresh Out of the Oven");
				Click(session, Log + "/TaskList/0/Buttons/SkipButton");
				// The gem is kept, the skip button stays and, after the wait, no skip event has
				// been sent.
				Assert.Equal(1, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				Assert.True(Shown(Log + "/TaskList/0/Buttons/SkipButton"));
				session.Wait(25);
				Assert.Empty(SentEvents<SkipQuestTaskChangeEventMessage>(session));
			}
		}

		[Fact]
		public void ACompletedQuestAppliesEachOfItsRewards()
		{
			using (Session session = StartNoticeClosed())
			{
				// The number of flower pots (item 161) is read first, so the reward is checked as
				// one more.
				int pots = BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(161);
				SkipQuest(session, "Fresh Out of the Oven");
				SkipQuest(session, "Open for Business");

				// The first four reward slots of quest 2's banner, in order.
				Assert.Equal(new[] { "5", "5", "Rose Bush", "Sponge Cake" }, Enumerable.Range(0, 4).Select(i => Text("MainCanvas/QuestCompleteSlider/Rewards/" + i + "/Amount")));
				// 25 gems, less 5 and 10 for the two quests' skips, plus 5 from the reward: 15.
				Assert.Equal(25 - 5 - 10 + 5, Currency(CurrencyManager.CurrencyType.FAVORPOINTS));
				// The energy reward raises energy 5 above the maximum.
				Assert.Equal(EnergyManager.Instance.MaxEnergy() + 5, EnergyManager.Instance.Energy());
				Assert.Equal(pots + 1, BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(161));
				// The rose bush (item 163) and craft 301 are now unlocked for the user.
				Assert.True(UserInfo.Instance.HasUnlockedItem(ItemList.Instance.LoadById(163).BaseItem.ItemKey));
				Assert.True(UserInfo.Instance.HasUnlockedItem(CraftList.Instance.LoadById(301).BaseCraft.CraftKey));
			}
		}

		[Fact]
		public void QuestXpRaisesTheLevelAndTheDialogListsTheUnlocksWhoseBuyButtonOpensTheShop()
		{
			using (Session session = StartNoticeClosed())
			{
				SkipQuest(session, "Fresh Out of the Oven");
				// Quest 1's 60 XP takes 40 to 100 and passes the ends of levels 3 (60) and 4
				// (100), so the level goes from 3 to 5.
				Assert.Equal(5, UserInfo.Instance.Level);
				CloseUntil(session, "MainCanvas/LevelUpDialog");
				Assert.Equal("5", Text("MainCanvas/LevelUpDialog/Level"));
				// The two names are sorted, so their order in the dialog does not matter.
				Assert.Equal(new[] { "Fish Market", "Pumpkin" }, new[] { 1, 2 }.Select(i => Text("MainCanvas/LevelUpDialog/Rewards/Item" + i + "/LevelUpUnlockedItemCell(Clone)/Name")).OrderBy(n => n));
				Click(session, "MainCanvas/LevelUpDialog/Rewards/CloseButton");

				// Each debug click adds 10 XP (40 becomes 50 in RemainingTests' debug test), so
				// five clicks take 100 to 150, the end of level 5.
				for (int i = 0; i < 5; i++) Player.Screen.Click("DebugCanvas/DebugActions/AddExperienceButton");
				Assert.Equal(6, UserInfo.Instance.Level);
				CloseUntil(session, "MainCanvas/LevelUpDialog");
				Assert.Equal("Crystal Chandelier", Text("MainCanvas/LevelUpDialog/Rewards/Item1/LevelUpUnlockedItemCell(Clone)/Name"));
				// An unlock's Buy button closes the level-up dialog and opens the shop.
				Click(session, "MainCanvas/LevelUpDialog/Rewards/Item1/LevelUpUnlockedItemCell(Clone)/BuyButton");
				Assert.True(Shown("MainCanvas/ShopSlider"));
				Assert.False(Shown("MainCanvas/LevelUpDialog"));
			}
		}

		[Fact]
		public void ANewPlayersTutorialCooksServesAndSendsToTheGrocerAndIsNotPlayedAgain()
		{
			string saved = Engine.NewDataPath();
			using (Session session = StartNewPlayer(saved))
			{
				// The HUD stays hidden while the tutorial runs; it comes back after the grocer
				// step below.
				Assert.False(Shown("MainCanvas/HUDRootView"));
				Assert.Equal("Welcome to your bakery! Let's bake your first cake.", Text("MainCanvas/TutorialGuideDialog/Bubble/Text"));
				Assert.Equal("Sponge Cake", Text("MainCanvas/CookingDialog/Recipes/0/Name"));
				// Only the first recipe can be chosen during the tutorial.
				Assert.True(Shown("MainCanvas/CookingDialog/Recipes/1/Disabled"));
				Click(session, "MainCanvas/CookingDialog/Recipe/Have/CookButton");

				// The cake bakes for a minute; tapped out of the oven it goes to the counter, where the tutorial's
				// customer takes a serving and the rest are sold for gems.
				session.Wait(60);
				// Tapping the ready marker on the oven cell takes the cake out.
				Fingers.Tap(session, "cell:20/CTA/CTACookingReady(Clone)");
				session.Wait(8);
				Assert.Equal("Running low? Buy more flour from the grocer.", Text("MainCanvas/TutorialGuideDialog/Bubble/Text"));
				// At this step only flour can be bought: the egg button is disabled.
				Assert.False(Player.Screen.Find(Farm + "/Item1/BuyButton").GetComponent<UnityEngine.UI.Button>().interactable);
				Click(session, Farm + "/Item0/BuyButton");
				Click(session, "MainCanvas/GrocerPopup/CloseButton");
				Assert.True(Shown("MainCanvas/HUDRootView"));

				session.Wait(25);
				// One serving to the tutorial customer and one fertilize event for the rest; the
				// last tutorial state reported is Completed.
				Assert.Single(SentEvents<ServeFoodChangeEventMessage>(session));
				Assert.Single(SentEvents<FertilizeServingCraftChangeEventMessage>(session));
				Assert.Equal(TutorialProgressState.Completed, SentEvents<TutorialProgressChangeEventMessage>(session).Last().state);
			}
			using (Session session = StartNewPlayer(saved))
			{
				// On the second start the tutorial is done: the HUD shows, with no guide and no
				// cooking dialog.
				Assert.True(Shown("MainCanvas/HUDRootView"));
				Assert.False(Shown("MainCanvas/TutorialGuideDialog"));
				Assert.False(Shown("MainCanvas/CookingDialog"));
			}
		}

		[Fact]
		public void ANewPlayerWhoQuitsWhileTheCakeBakesStartsAgainAtThatStepAndGoesOnToTheGrocer()
		{
			string saved = Engine.NewDataPath();
			using (Session session = StartNewPlayer(saved))
			{
				Click(session, "MainCanvas/CookingDialog/Recipe/Have/CookButton");
				// The session ends two seconds into the minute-long bake.
				session.Wait(2);
			}
			using (Session session = StartNewPlayer(saved))
			{
				// The restart resumes at the step that waits on the oven.
				Assert.Equal("Your cake is in the oven. When it is done, tap the oven to put it on the counter.", Text("MainCanvas/TutorialGuideDialog/Bubble/Text"));
				session.Wait(70);
				// After 70 s with no tap, the guide has moved on to the grocer step.
				Assert.Equal("Running low? Buy more flour from the grocer.", Text("MainCanvas/TutorialGuideDialog/Bubble/Text"));
			}
		}
	}
}
