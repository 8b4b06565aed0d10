/*
 * Covers the smaller subsystems in one class: content packages and asset bundles, performance
 * tracking, debug actions, the puzzle board with level unlocking, and the order board. Most tests
 * run a full game session. The puzzle test needs only an engine and builds its own board from the
 * small types at the end of the class: slots and tiles that record their coordinates, factories
 * that create them, a validator that accepts moves between neighbours, and level data and progress
 * kept in memory.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.AppConstants;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Levels;
using Belsavel.PerformanceTracking.ChangeEvents;
using Belsavel.Puzzle;
using Belsavel.UI;

namespace Game.Tests
{
	/// <summary>The remaining parts: content bundles and packages, performance tracking, debug tools, the puzzle board, the order board.</summary>
	[Collection("Engine")]
	public class RemainingTests
	{
		[Fact]
		public void ContentPackagesDownloadByPriorityAndAnAssetLoadsFromADownloadedBundle()
		{
			using (Session session = Engine.StartGame())
			{
				// Four seconds covers loading, including both package downloads.
				session.Wait(4);
				// The server lists Extras (priority 2) before Base (priority 1): the lower priority downloads first.
				Assert.Equal(new[] { "Android/1.0.4/Android", "Android/1.0.4/assetBundleManifest", "Android/1.0.4/content_base", "Android/1.0.4/content_extras" }, session.Server.ReceivedDownloads);
				Assert.True(PackageManager.Instance.IsDownloaded("Base") && PackageManager.Instance.IsDownloaded("Extras"));

				AssetLoadRequest request = AssetManager.Instance.LoadAsset("ContentBase.txt");
				// Loading is asynchronous; the request is read one frame later.
				session.Frames(1);
				Assert.Equal("The base content package, downloaded from the content server.", request.Asset<TextAsset>().text);
			}
		}

		[Fact]
		public void OnASecondStartTheFirstLoadOfAContentAssetLoadsItsCachedBundleAndReturnsTheAsset()
		{
			string data = Engine.NewDataPath();
			// The first session only has to start once on this data path, so the bundles are there
			// for the second start; it is disposed at once.
			using (StartBoard(data)) { }
			using (Session session = StartBoard(data))
			{
				AssetLoadRequest request = AssetManager.Instance.LoadAsset("ContentBase.txt");
				// The first load from the cached bundle is given two frames.
				session.Frames(2);
				Assert.Null(request.Error);
				Assert.Equal("The base content package, downloaded from the content server.", request.Asset<TextAsset>().text);
			}
		}

		[Fact]
		public void PerformanceTrackingSendsTheStartupTimeAndFrameRateWithTheChangeEvents()
		{
			using (Session session = Engine.StartGame())
			{
				session.Wait(6);
				Assert.True(SharedConstants.Instance.IsPerformanceTrackingEnabled);
				// Queues an ordinary change event so that the performance data has a batch to be
				// sent with.
				new BuyItemChangeEventMessage(7).QueueEvent();
				// 21 s lets the queued events be sent.
				session.Wait(21);
				var sent = SentEvents<PerformanceTrackingChangeEventMessage>(session);
				// Messages with no load times add nothing; the startup timing must be present and
				// must not have timed out.
				Assert.Contains(sent.SelectMany(e => e.loadTimes ?? new LoadTimeEventMessage[0]), t => t.identifier == SharedTrackingKeys.kStartupTrackingKey && !t.timedOut);
				// The first frame-rate sample must average 20 to two decimal places.
				Assert.Equal(20, sent.First(e => e.fpsSample != null).fpsSample.fpsAvg, 2);
			}
		}

		[Fact]
		public void TheDebugToolsAddExperienceForceASyncResetTheUserAndChooseAnEnvironment()
		{
			string data = Engine.NewDataPath();
			using (Session session = StartBoard(data))
			{
				Assert.Equal("1001", Text("DebugCanvas/DebugUserInfoLabel"));
				Player.Screen.Click("DebugCanvas/DebugActions/AddExperienceButton");
				// 50 XP after one click; the server data's user starts at 40.
				Assert.Equal(50, UserInfo.Instance.Experience);

				var loaded = new List<string>();
				// From here on, each scene name is recorded as it loads.
				EngineLoop.SceneLoaded += loaded.Add;
				Click(session, "DebugCanvas/DebugActions/SyncButton");
				// A forced sync reloads through the loading scene and back to the game.
				Assert.Equal(new[] { Scenes.Loading, Scenes.Game }, loaded);
				Assert.Empty(SentEvents<SkipQuestTaskChangeEventMessage>(session));

				Click(session, "DebugCanvas/DebugActions/ResetUserButton");
				// Resetting calls the server's resetUser method and quits the session.
				Assert.Contains("resetUser", session.Server.ReceivedMethods);
				Assert.True(session.HasQuit);
			}
			using (Session session = StartBoard(data))
			{
				// A fresh start on the same data path after the reset opens the environment
				// selector.
				Player.Screen.Click("DebugCanvas/DebugActions/ChangeEnvironmentButton");
				session.Frames(2);
				Assert.Equal("LOCAL", Text("EnvironmentSelector/CurrentEnvironment"));
				// Choosing an environment stores it in the appconfig preference and quits.
				Player.Screen.Click("EnvironmentSelector/LocalButton");
				Assert.True(session.HasQuit);
				Assert.True(PlayerPrefs.HasKey("appconfig"));
			}
		}

		[Fact]
		public void APuzzleBoardFindsSlotsAndNeighboursAddsTilesAndChecksMovesAndLevelsUnlockByParentProgress()
		{
			using (new Engine())
			{
				var board = new GameObject("PuzzleBoard").AddComponent<TestBoard>();
				board.Width = 3;
				board.Height = 2;
				// A 3 by 2 board; the move validator, the two factories and the slot offset passed
				// here drive everything below, and the first three arguments are null.
				board.Initialize(null, null, null, new AdjacentMoves(), new TestSlotFactory(), new TestTileFactory(), new Vector2(0.5f, 0.5f));
				var corner = board.SlotAtPosition<TestSlot>(0, 0);
				// For this size and offset, the test expects slot (0,0) at world position (0.5,
				// 2.5, 0).
				Assert.Equal(new Vector3(0.5f, 2.5f, 0), corner.WorldPosition);
				// x = 3 is past the columns 0 to 2, so there is no slot.
				Assert.Null(board.SlotAtPosition<TestSlot>(3, 0));
				// The corner has only two neighbours, (1,0) and then (0,1).
				Assert.Equal(new[] { "1,0", "0,1" }, board.NeighborsForSlot(corner).Select(s => s.X + "," + s.Y));
				// The tile is made by TestTileFactory, which also stores it on its slot.
				ITile tile = board.AddTileAtSlot(2, 1, new TileSlotMessage());
				Assert.True(board.SlotAtPosition<TestSlot>(2, 1).HasTile());
				Assert.Equal(2, tile.SlotX);
				// AdjacentMoves accepts (1,0), a neighbour of the corner, and rejects the diagonal
				// (1,1).
				Assert.True(board.IsValidMove(corner, board.SlotAtPosition<ITileSlot>(1, 0)));
				Assert.False(board.IsValidMove(corner, board.SlotAtPosition<ITileSlot>(1, 1)));

				var levels = new GameObject("Levels").AddComponent<PuzzleLevelDataDictionary>();
				// Matches the property name passed with the update below.
				levels.propertyName = "PuzzleLevels";
				var levelData = new TestLevelDictionary();
				// Level 1 has parent 1 and child 2, level 2 has parent 1 and child 3, and level 3
				// has parent 2 and no children.
				levelData.LevelDataDictionary.data[1] = new TestLevel(new[] { 1 }, new[] { 2 });
				levelData.LevelDataDictionary.data[2] = new TestLevel(new[] { 1 }, new[] { 3 });
				levelData.LevelDataDictionary.data[3] = new TestLevel(new[] { 2 }, new int[0]);
				// Delivers the level data as a game context update, through Unity's SendMessage to
				// the component's GameContextUpdated method.
				levels.SendMessage("GameContextUpdated", new GameContextObserver.GameContextUpdatedArgs("PuzzleLevels", levelData));
				var progress = new TestProgress();
				// With no progress, only level 1 is unlocked.
				Assert.True(levels.IsUnlocked(1, progress));
				Assert.False(levels.IsUnlocked(2, progress));
				// Progress on level 1 unlocks level 2, but not level 3, whose parent, level 2,
				// still has none; level 1 remains the furthest level.
				progress.UpdateLevelProgressForLevel(1, 900, 3);
				Assert.True(levels.IsUnlocked(2, progress));
				Assert.False(levels.IsUnlocked(3, progress));
				Assert.Equal(new[] { 1 }, levels.FurthestLevels(progress));
			}
		}

		[Fact]
		public void TheOrderBoardPresentsWhenCalled()
		{
			using (Session session = StartBoard())
			{
				// Presented immediately; the one-second wait lets the dialog build its order list.
				OrderBoardViewController.Present(new OrderBoardViewController(), ViewPresentation.Immediate);
				session.Wait(1);
				Assert.NotNull(Player.Screen.Find("MainCanvas/OrderBoardDialog/Orders").GetComponent<OrderBoardCollectionView>());
				Click(session, "MainCanvas/OrderBoardDialog/CloseButton");
				// Find throws for a path that is no longer there, which shows the dialog was
				// removed.
				Assert.Throws<System.ArgumentException>(() => Player.Screen.Find("MainCanvas/OrderBoardDialog"));
			}
		}

		#region The puzzle test's own board and strategies

		class TestBoard : PuzzleBoard
		{
			/// <summary>
			/// Level setup does nothing; the test places its tile itself.
			/// </summary>
			public override void SetupForLevel(ILevelDataMessage levelData) { }
		}

		class TestSlot : ITileSlot
		{
			public int X { get; set; }
			public int Y { get; set; }
			public Vector3 WorldPosition;
			public ITile Tile;
			public bool HasTile() { return Tile != null; }
			public void Reset() { Tile = null; }
			/// <summary>
			/// Orders slots by row Y, then by column X; the argument is cast to TestSlot, so any
			/// other type throws.
			/// </summary>
			public int CompareTo(object other) { var slot = (TestSlot)other; return Y != slot.Y ? Y - slot.Y : X - slot.X; }
		}

		class TestTile : ITile
		{
			public int SlotX { get; set; }
			public int SlotY { get; set; }
		}

		class TestSlotFactory : ITileSlotFactory
		{
			/// <summary>
			/// The slot keeps its grid position and the world position the board computed for it.
			/// </summary>
			public ITileSlot MakeTileSlot(Vector3 worldPosition, int x, int y) { return new TestSlot { X = x, Y = y, WorldPosition = worldPosition }; }
			public void SetActive(bool active) { }
		}

		class TestTileFactory : ITileFactory
		{
			public ITile MakeTileForSlot(ProtobufMessage message, ITileSlot slot)
			{
				// Setting the slot's Tile is what makes HasTile report the tile afterwards.
				var tile = new TestTile { SlotX = slot.X, SlotY = slot.Y };
				((TestSlot)slot).Tile = tile;
				return tile;
			}

			/// <summary>
			/// Falling tiles are made like any other tile; the position and the board are not used.
			/// </summary>
			public ITile MakeFallingTileForSlot(ProtobufMessage message, ITileSlot slot, Vector3 position, IPuzzleBoard board) { return MakeTileForSlot(message, slot); }
		}

		/// <summary>A move swaps two neighbouring slots.</summary>
		class AdjacentMoves : IMoveValidator
		{
			/// <summary>
			/// A move is valid only for exactly two slots where the second is among the board's
			/// neighbours of the first.
			/// </summary>
			public bool IsValidMove(IPuzzleBoard board, params ITileSlot[] slots) { return slots.Length == 2 && board.NeighborsForSlot(slots[0]).Contains(slots[1]); }
		}

		class TestLevel : ILevelDataMessage
		{
			public TestLevel(int[] parents, int[] children) { LevelData = new LevelDataMessage { parentIds = parents, childIds = children }; }
			public LevelDataMessage LevelData { get; private set; }
		}

		class TestLevelDictionary : ILevelDataDictionaryMessage
		{
			public TestLevelDictionary() { LevelDataDictionary = new LevelDataDictionaryMessage(); }
			public LevelDataDictionaryMessage LevelDataDictionary { get; private set; }
		}

		class TestLevelProgress : ILevelProgressMessage
		{
			public LevelProgressMessage LevelProgress { get; set; }
		}

		class TestProgress : IPuzzleLevelProgressDictionary
		{
			readonly Dictionary<int, ILevelProgressMessage> _progress = new Dictionary<int, ILevelProgressMessage>();
			public ILevelProgressFactory LevelProgressFactory { get; set; }
			/// <summary>
			/// Returns null for a level with no progress, since TryGetValue leaves the out value at
			/// its default.
			/// </summary>
			public ILevelProgressMessage LevelProgressForLevel(int levelId) { ILevelProgressMessage p; _progress.TryGetValue(levelId, out p); return p; }
			public bool HasProgress(int levelId) { return _progress.ContainsKey(levelId); }
			/// <summary>
			/// Replaces any earlier progress for the level.
			/// </summary>
			public void UpdateLevelProgressForLevel(int levelId, int score, int stars) { _progress[levelId] = new TestLevelProgress { LevelProgress = new LevelProgressMessage { score = score, stars = stars } }; }
			public void UnlockLevels(IPuzzleLevelDataDictionary levelDatas) { }
		}

		#endregion
	}
}
