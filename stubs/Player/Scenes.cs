// The start's scenes: scene files are not written, so the Player builds the objects each scene would hold and that the
// game's code looks up by type or by name.
using System.Linq;
using System.Reflection;
using Belsavel.Audio;
using Belsavel.CameraTools;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.DisplayNotice;
using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.PerformanceTracking;
using Belsavel.Shop;
using Belsavel.UI;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public const string Login = "LoginScene";
		public const string Game = "GameScene";
		public const string ConnectionError = "ConnectionErrorScene";
		public const string Loading = "LoadingScene";
		public const string SelectEnvironment = "SelectEnvironment";

		public static void Register()
		{
			EngineLoop.RegisterScene(Login, BuildLogin);
			EngineLoop.RegisterScene(Game, () => { BuildGame(); BuildDebugTools(); });
			EngineLoop.RegisterScene(ConnectionError, BuildConnectionError);
			EngineLoop.RegisterScene(Loading, () => new GameObject("Loading"));
			EngineLoop.RegisterScene(SelectEnvironment, BuildSelectEnvironment);
		}

		/// <summary>The first scene: SharedInit and the managers it finds under it (their scripts start before SharedInit's), kept for the whole run, and the performance tracker (which keeps itself).</summary>
		static void BuildLogin()
		{
			var root = new GameObject("SharedInit");
			root.AddComponent<DontDestroyOnLoad>();
			Child<SceneLoader>(root).loadingScene = Loading;
			Child<StormAPI>(root);
			GameContextController gameContext = Child<GameContextController>(root);
			Child<ChangeEventController>(root).gameContext = gameContext;
			Child<LoginController>(root);
			AssetManager assets = Child<AssetManager>(root);
			SetSerialized(Child<DownloadManager>(root), "_baseUrl", new System.Uri(new System.Uri(Belsavel.Core.Initialization.AppConfig.Instance.ApiConnectUrl), "/images/Android").ToString());
			Child<ConnectionErrorHandler>(root);
			Child<SyncErrorHandler>(root);
			Child<UserLevelManager>(root);
			Child<Belsavel.Quests.QuestUserLevelListener>(root);
			Child<LevelUpDialogCreator>(root);
			SetSerialized(new GameObject("PerformanceTracker").AddComponent<PerformanceTracker>(), "_enableTrackingOnAwake", true);
			// SharedInit's script runs last: the managers under it start (and hear OnAdvancedToGame) before a start from the
			// offline cache advances to the game in SharedInit.Start.
			var init = root.AddComponent<SharedInit>();
			init.postLoginScene = Game;
			init.shouldLoginControllerUseAsync = true;
			init.ObjectsToInitialize = new[] { assets.gameObject };
		}

		/// <summary>The game scene: the canvas the views go on, the managers of views, sound, currency and server notices, and
		/// the ApplicationController, which shows the HUD and starts the music once the FeaturePreloader is done.</summary>
		static void BuildGame()
		{
			var preloader = new GameObject("FeaturePreloader").AddComponent<FeaturePreloader>();
			BuildCanvasAndManagers();
			BuildBoard();
			new GameObject("ApplicationController").AddComponent<ApplicationController>().featurePreloader = preloader;
		}

		/// <summary>The main canvas (its ViewManager "MainCanvas" holds the HUD and the dialogs) and the game scene's managers.</summary>
		static void BuildCanvasAndManagers()
		{
			var canvas = new GameObject(ViewManagerRegistry.MainViewManagerName, typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			canvas.AddComponent<ViewManager>();
			new GameObject("ViewPresentationManager").AddComponent<ViewPresentationManager>();
			new GameObject("HUDStack").AddComponent<HUDStack>();
			new GameObject("AudioController").AddComponent<AudioController>();
			new GameObject("NoticeManager").AddComponent<NoticeManager>();
			new GameObject("AppNotificationManager").AddComponent<AppNotificationManager>();
			// The currency manager with the game's converter picked in the inspector (set before its Awake builds it).
			var currency = new GameObject("CurrencyManager");
			currency.SetActive(false);
			currency.AddComponent<CurrencyManager>().currencyPackageConverterType = typeof(AppCurrencyPackageConverter);
			currency.SetActive(true);
		}

		/// <summary>
		/// The game scene's board: BoardManager with its Grid, floor, walls, storage, offline earnings and expansions (preloaded by the FeaturePreloader),
		/// the main camera with its CameraController looking down at the board, and the touch input and selection that
		/// the board's objects use.
		/// </summary>
		static void BuildBoard()
		{
			var board = new GameObject("Board");
			var boardManager = board.AddComponent<BoardManager>();
			boardManager.cellPrefab = Resources.Load<GameObject>("Board/BoardCell");
			boardManager.cellMessageType = typeof(AppCellMessage);
			boardManager.grid = board.AddComponent<Belsavel.CellBoard.Grid>();
			board.AddComponent<GroundEditModeHandler>().groundBlockPrefab = Resources.Load<GameObject>("Board/GroundBlock");
			var walls = board.AddComponent<BoardWallFeature>();
			walls.wallBlockPrefab = Resources.Load<GameObject>("Board/WallBlock");
			walls.wallDecoBlockPrefab = Resources.Load<GameObject>("Board/WallDecoBlock");
			board.AddComponent<BoardStorageManager>();
			board.AddComponent<FastSimulationManager>();
			var expansions = board.AddComponent<AppBoardExpansionFeature>();
			expansions.expansionPrefab = Resources.Load<GameObject>("Expansion/Expansion");
			expansions.modelType = typeof(AppBoardExpansionFeatureModel);
			var preloader = Object.FindObjectOfType<FeaturePreloader>();
			if (preloader != null) preloader.preloadedFeatures = (preloader.preloadedFeatures ?? new GameObject[0]).Concat(new[] { board }).ToArray();

			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.transform.rotation = Quaternion.Euler(45, 225, 0);
			camera.transform.position = new Vector3(4, 0, 2.5f) - camera.transform.forward * 14f;
			camera.AddComponent<CameraBoundaryChecker>();
			camera.AddComponent<CameraController>();
			camera.AddComponent<CameraBoundaryLoader>();

			new GameObject("TouchInput").AddComponent<TouchInput>();
			new GameObject("SelectionManager").AddComponent<SelectionManager>();
		}

		/// <summary>The scene ConnectionErrorHandler loads: a canvas with the error dialog and its Retry button, and the development
		/// build's Change Environment action, so that an environment whose server cannot be reached can be left.</summary>
		static void BuildConnectionError()
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
			var presenter = new GameObject("ConnectionErrorPresenter").AddComponent<ConnectionErrorPresenter>();
			presenter.canvas = canvas;
			presenter.dialogPrefab = Resources.Load<GameObject>("ConnectionErrorDialog");
			var actions = DebugChild("DebugActions", canvas.gameObject).AddComponent<DebugActions>();
			DebugButton(actions.gameObject, "ChangeEnvironmentButton", "Change Environment", actions.ChangeEnvironment);
		}

		/// <summary>
		/// The development build's debug tools in the game scene (DebugSettings, DebugActions, DebugBuildInfo and
		/// DebugUserInfoLabel destroy themselves outside one): a canvas with the debug action buttons, the build and
		/// frame rate info and the user id.
		/// </summary>
		static void BuildDebugTools()
		{
			var canvas = new GameObject("DebugCanvas", typeof(RectTransform));
			canvas.AddComponent<Canvas>();
			var actions = DebugChild("DebugActions", canvas).AddComponent<DebugActions>();
			actions.gameObject.AddComponent<DebugSettings>();
			actions.xpToAdd = 10;
			SetSerialized(actions, "_userIdLabel", DebugLabel("UserId", actions.gameObject));
			DebugButton(actions.gameObject, "ResetUserButton", "Reset User", actions.ResetUser);
			DebugButton(actions.gameObject, "AddExperienceButton", "Add 10 XP", actions.AddExperience);
			DebugButton(actions.gameObject, "ResetPlayerPrefsButton", "Reset Player Prefs", actions.ResetPlayerPrefs);
			DebugButton(actions.gameObject, "SyncButton", "Sync With Server", actions.SyncUserDataWithServer);
			DebugButton(actions.gameObject, "ChangeEnvironmentButton", "Change Environment", actions.ChangeEnvironment);
			var info = DebugChild("DebugBuildInfo", canvas).AddComponent<DebugBuildInfo>();
			SetSerialized(info, "_buildInfoLabel", DebugLabel("BuildInfo", info.gameObject));
			SetSerialized(info, "_fpsInfoLabel", DebugLabel("FpsInfo", info.gameObject));
			DebugLabel("DebugUserInfoLabel", canvas).gameObject.AddComponent<DebugUserInfoLabel>();
		}

		/// <summary>
		/// The scene DebugActions.ChangeEnvironment adds (SharedInit adds it at start only when no settings are saved or
		/// shipped, and the Player ships AppConfig): the current environment, a button per environment and Back.
		/// </summary>
		static void BuildSelectEnvironment()
		{
			var root = new GameObject("EnvironmentSelector", typeof(RectTransform));
			root.AddComponent<Canvas>();
			var selector = root.AddComponent<EnvironmentSelector>();
			SetSerialized(selector, "_startupSceneName", Login);
			SetSerialized(selector, "_currentEnvLabel", DebugLabel("CurrentEnvironment", root));
			DebugButton(root, "LocalButton", "LOCAL", selector.OnClickLocal);
			DebugButton(root, "DevQaButton", "DEV_QA", selector.OnClickDevQa);
			DebugButton(root, "WorkingQaButton", "WORKING_QA", selector.OnClickWorkingQa);
			DebugButton(root, "StagingQaButton", "STAGING_QA", selector.OnClickStagingQa);
			DebugButton(root, "ExternalQaButton", "EXTERNAL_QA", selector.OnClickExternalQa);
			DebugButton(root, "ProdButton", "PROD", selector.OnClickProd);
			DebugButton(root, "BackButton", "Back", selector.OnClickBack);
		}

		static GameObject DebugChild(string name, GameObject parent)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static UnityEngine.UI.Text DebugLabel(string name, GameObject parent)
		{
			return DebugChild(name, parent).AddComponent<UnityEngine.UI.Text>();
		}

		static void DebugButton(GameObject parent, string name, string label, UnityEngine.Events.UnityAction onClick)
		{
			GameObject button = DebugChild(name, parent);
			button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(onClick);
			DebugLabel("Label", button).text = label;
		}

		static T Child<T>(GameObject parent) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		/// <summary>Sets a private serialized field, as the scene file would.</summary>
		static void SetSerialized(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
