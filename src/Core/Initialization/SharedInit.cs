/*
 * Drives game startup. The static constructor registers protobuf templates first. Start then
 * initializes the API, loads context components and any cached context, restores cached change
 * events, and starts a login. If a full cache loaded and async login is in effect, objects get
 * their pre-login setup and the game advances at once. Otherwise it advances only after login
 * succeeds and every IInitializable under ObjectsToInitialize reports initialized or failed.
 * Startup time is tracked from Start until advancing or, without cached data, until login fails.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;
using Belsavel.Core.ChangeEvents;
using UnityEngine;
using Belsavel.Core.Protobuf;
using global::ProtoBuf;
using ProtoBuf.Meta;
using Belsavel.Quests;
using Belsavel.PerformanceTracking;

/// <summary>
/// Script that runs at the very beginning of the game.
/// </summary>
namespace Belsavel.Core.Initialization {
	public class SharedInit : MonoBehaviour {

		#region Constants
        public delegate void SharedInitFinishedCallback();
        #endregion

        #region Delegates/Events
        /// <summary>
        /// Raised just before advancing to the game, on either the cached path or after all objects
        /// finish initializing.
        /// </summary>
        public static event SharedInitFinishedCallback OnSharedInitFinished = delegate () { };
		/// <summary>
		/// Raised only when a post-login scene is set, right after its load is requested.
		/// </summary>
		public static event Action OnAdvancedToGame = delegate() {};
		#endregion
		
		#region Members
		/// <summary>
		/// Copied to LoginController.UseAsyncLogin. Its getter also reads false while a connection
		/// error is stored, and a false result abandons the cached path.
		/// </summary>
		public bool shouldLoginControllerUseAsync;
		public string postLoginScene;

		public bool offlineMode;
		/// <summary>
		/// Decides whether the game advances at once from cache or waits for login and
		/// initialization.
		/// </summary>
		public bool loadedFullOfflineCache;

		/// <summary>
		/// Root objects searched, children included, for IInitializable components on both paths.
		/// </summary>
		public GameObject[] ObjectsToInitialize;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Runs before the first SharedInit is used, so template message types are registered with
		/// protobuf before any API or cache work in Start.
		/// </summary>
		static SharedInit()
        {
            ProtobufTemplateManager.InitSerialization();

		}
		#endregion
		
		#region Methods
		private void Start() {
			StartTracking();
			// Sets the frame rate to 60 FPS.
			Application.targetFrameRate = 60;

			// Reset so a missing component below leaves the wait-for-login path selected.
			loadedFullOfflineCache = false;
            QuestManager.Instance.Initialize();
			// This loads assets needed for Select Environment.
			// Select Environment is only there for data packs and will never run in the final build.
			if (Debug.isDebugBuild && !AppConfig.Instance.HasCustomSerializedFields() && Application.CanStreamedLevelBeLoaded("SelectEnvironment"))
			{
				Application.LoadLevelAdditive("SelectEnvironment");
			}

			// If the StormAPI, GameContextController or ChangeEventController child is missing,
			// Start stops at that step without logging in.
			StormAPI storm9API = gameObject.GetComponentInChildren<StormAPI>();
			if (storm9API == null ) {
				return;
			}
			storm9API.Init();

			GameContextController gameContextController = gameObject.GetComponentInChildren<GameContextController>();
			if (gameContextController == null) {
				return;
			}
			// The loader is parented under this object and given the context controller before the
			// controller's Init runs.
			GameObject gameContextComponentLoaderObject = GameObject.Instantiate<GameObject>((GameObject)Resources.Load("Prefabs/GameContextComponentLoader")); 
			if (gameContextComponentLoaderObject != null) {
				GameContextComponentLoader gameContextComponentLoader = gameContextComponentLoaderObject.GetOrAddComponent<GameContextComponentLoader>();
				gameContextComponentLoaderObject.transform.parent = transform;
				gameContextComponentLoader.LoadComponents(gameContextController);
			}
			gameContextController.Init();

            // Records whether a cached context loaded; the async check below can still clear it.
            loadedFullOfflineCache = gameContextController.TryLoadFromCache();

			ChangeEventController changeEventController = gameObject.GetComponentInChildren<ChangeEventController>();
			if (changeEventController == null) {
				return;
			}
			changeEventController.RestoreCachedChangeEvents();

            SendPreviousConnectionErrorChangeEventIfNecessary();

            // Subscribing before Login means a result raised during the call still reaches these
            // handlers.
            LoginController.OnLoginSuccess += HandleOnLoginSuccess;
            LoginController.OnLoginError += HandleOnLoginError;

            LoginController.Instance.Login();
            LoginController.Instance.UseAsyncLogin = shouldLoginControllerUseAsync;
            // Example: with a cached context but shouldLoginControllerUseAsync false, or a stored
            // connection error, loadedFullOfflineCache drops to false and the game waits for login
            // success.
            if (!LoginController.Instance.UseAsyncLogin)
            {
                loadedFullOfflineCache = false;                
            }
            
            if (loadedFullOfflineCache)
            {
                LoadedFullCache();
            }

		}

        /// <summary>
        /// Cached path: pre-login setup, then the finished event and scene change, all within
        /// Start.
        /// </summary>
        private void LoadedFullCache()
        {
            InitializeObjectsBeforeLogin();
            OnSharedInitFinished();
            AdvanceToGame();
        }

        private void OnDestroy()
        {
            LoginController.OnLoginSuccess -= HandleOnLoginSuccess;
            LoginController.OnLoginError -= HandleOnLoginError;
        }

        /// <summary>
        /// On the cached path this still calls Initialize on every object after the game has
        /// advanced, but skips the wait and the second advance.
        /// </summary>
        private void HandleOnLoginSuccess(IAPIRequest request, ResponseMessage response)
        {
            StartCoroutine(InitializeObjectsAsync());
        }

        /// <summary>
        /// Tracking ends here only when startup is waiting on login; on the cached path it already
        /// ended in AdvanceToGame.
        /// </summary>
        private void HandleOnLoginError(IAPIRequest request, ResponseMessage response)
        {
            if (loadedFullOfflineCache == false)
            {
                EndTracking();
            }
        }

        /// <summary>
        /// Collects every IInitializable under each root first, then calls InitializeBeforeLogin on
        /// each in collected order.
        /// </summary>
        private void InitializeObjectsBeforeLogin()
        {
            List<IInitializable> initializables = new List<IInitializable>();

            foreach (var obj in ObjectsToInitialize)
            {
                initializables.AddRange(obj.GetComponentsInChildren<IInitializable>());
            }

            foreach (var initable in initializables)
            {
                initable.InitializeBeforeLogin();
            }
        }
        
        /// <summary>
        /// Calls Initialize on each collected object in one pass. Only when fresh data is awaited
        /// does it yield until WaitForInitialization has removed every object that is initialized
        /// or failed, then advances.
        /// </summary>
        private System.Collections.IEnumerator InitializeObjectsAsync()
        {
            List<IInitializable> initialzeObjects = new List<IInitializable>();

            // Have all objects initialize.
            foreach (var gameObj in ObjectsToInitialize)
            {
                initialzeObjects.AddRange(gameObj.GetComponentsInChildren<IInitializable>());
            }

            foreach (var initable in initialzeObjects)
            {
                initable.Initialize();
            }

            // Only need to do this when we're pulling new data.
            if (loadedFullOfflineCache == false)
            {
                // Wait for all initializable objects to become initialized.
                yield return StartCoroutine(new WaitForInitialization(initialzeObjects));
               
                OnSharedInitFinished();
                AdvanceToGame();
            }

            yield break;
        }

        /// <summary>
        /// With no post-login scene set, nothing loads and OnAdvancedToGame is not raised, but
        /// tracking still ends.
        /// </summary>
        private void AdvanceToGame()
        {
            // Games can set this variable in the inspector to define a post login scene.
            if (!string.IsNullOrEmpty(postLoginScene)) {
                Application.LoadLevel(postLoginScene);
                OnAdvancedToGame();
            }
            // Duplicate call to StopTracking except not in an else so even if launching to a scene
            // it won't call it twice.
            EndTracking();
        }

        /// <summary>
        /// Both tracking helpers use the same startup key and do nothing when no tracker exists.
        /// </summary>
        private void StartTracking()
        {
            if (PerformanceTracker.PerfTracker != null)
            {
                PerformanceTracker.PerfTracker.StartTrackingKey(SharedTrackingKeys.kStartupTrackingKey);
            }
        }

        private void EndTracking()
        {
            if (PerformanceTracker.PerfTracker != null)
            {
                PerformanceTracker.PerfTracker.EndTrackingKey(SharedTrackingKeys.kStartupTrackingKey);
            }
        }

        /// <summary>
        /// If there was a connection error message stored, add that as a change event so we can clear
        /// it off they try to login.
        /// </summary>
        private void SendPreviousConnectionErrorChangeEventIfNecessary()
        {

            // Runs in Start before Login, so the change event is added before the login request is
            // made.
            if (ConnectionErrorHandler.lastErrorMessage == null)
            {
                return;
            }
            int code = ConnectionErrorHandler.lastErrorMessage.code;
            // Example: a stored error with code 42 produces the message "connectionError:42".
            string message = "connectionError:" + code;
            var connectionErrorMessage = new ConnectionErrorChangeEventMessage(message);
            ChangeEventController.Instance.AddChangeEvent(connectionErrorMessage);
        }

		#endregion
	}
}
