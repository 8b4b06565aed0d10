// The start's scenes: scene files are not written, so the Player builds the objects each scene would hold and that the
// game's code looks up by type or by name.
using System.Reflection;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.PerformanceTracking;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public const string Login = "LoginScene";
		public const string Game = "GameScene";
		public const string ConnectionError = "ConnectionErrorScene";
		public const string Loading = "LoadingScene";

		public static void Register()
		{
			EngineLoop.RegisterScene(Login, BuildLogin);
			EngineLoop.RegisterScene(Game, BuildGame);
			EngineLoop.RegisterScene(ConnectionError, BuildConnectionError);
			EngineLoop.RegisterScene(Loading, () => new GameObject("Loading"));
		}

		/// <summary>The first scene: SharedInit and the managers it finds under it, kept for the whole run, and the performance tracker (which keeps itself).</summary>
		static void BuildLogin()
		{
			var root = new GameObject("SharedInit");
			root.AddComponent<DontDestroyOnLoad>();
			var init = root.AddComponent<SharedInit>();
			init.postLoginScene = Game;
			init.shouldLoginControllerUseAsync = true;
			Child<SceneLoader>(root).loadingScene = Loading;
			Child<StormAPI>(root);
			GameContextController gameContext = Child<GameContextController>(root);
			Child<ChangeEventController>(root).gameContext = gameContext;
			Child<LoginController>(root);
			AssetManager assets = Child<AssetManager>(root);
			SetSerialized(Child<DownloadManager>(root), "_baseUrl", new System.Uri(new System.Uri(Belsavel.Core.Initialization.AppConfig.Instance.ApiConnectUrl), "/images/Android").ToString());
			Child<ConnectionErrorHandler>(root);
			Child<SyncErrorHandler>(root);
			new GameObject("PerformanceTracker").AddComponent<PerformanceTracker>();
			init.ObjectsToInitialize = new[] { assets.gameObject };
		}

		/// <summary>The game scene.</summary>
		static void BuildGame()
		{
			new GameObject("FeaturePreloader").AddComponent<FeaturePreloader>();
		}

		/// <summary>The scene ConnectionErrorHandler loads: a canvas with the error dialog and its Retry button.</summary>
		static void BuildConnectionError()
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
			var presenter = new GameObject("ConnectionErrorPresenter").AddComponent<ConnectionErrorPresenter>();
			presenter.canvas = canvas;
			presenter.dialogPrefab = Resources.Load<GameObject>("ConnectionErrorDialog");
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
