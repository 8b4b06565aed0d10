/*
 * Shows the loading scene after a sync error whose response asks to clear local data, but only
 * once the game scene has been reached and while reloadSceneOnSyncError is set. It subscribes to
 * three static events in Start and unsubscribes in OnDestroy. The next game context update then
 * finishes loading the current level, and the _reloading flag stops ordinary updates from doing
 * so.
 */
using UnityEngine;
using Belsavel.Core.GameContext;
using Belsavel.Core.API;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Initialization;

namespace Belsavel.Core.GameContext
{	
	public class SyncErrorHandler : MonoBehaviour
	{
		bool _reloading;
		bool _inGameScene;
		public bool reloadSceneOnSyncError = true;
			
		void Start ()
		{
			GameContextController.OnGameContextUpdated+=GameContextUpadated;
			StormAPI.OnSyncError+=HandleSyncError;
			SharedInit.OnAdvancedToGame += HandleOnAdvancedToGame;
		}
		
		void RefreshScene()
		{
			if (reloadSceneOnSyncError && _inGameScene) {
				_reloading = true;
				SceneLoader.Instance.ShowLoadingScene ();
			}
		}
		
		void GameContextUpadated (Dictionary<string, object> updatedKeys)
		{
			if (_reloading) {
				SceneLoader.Instance.FinishLoading (Application.loadedLevelName);
				_reloading = false;
			}
		}
				
		void HandleSyncError (IAPIRequest request, ResponseMessage response)
		{
			if (reloadSceneOnSyncError && response.callResult.clearLocalData) {
				RefreshScene();
			}
		}

		void HandleOnAdvancedToGame ()
		{
			_inGameScene = true;
		}

		void OnDestroy() {
			GameContextController.OnGameContextUpdated-=GameContextUpadated;
			StormAPI.OnSyncError-=HandleSyncError;
			SharedInit.OnAdvancedToGame -= HandleOnAdvancedToGame;
		}
	}
}
