using UnityEngine;

using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core.AppConstants;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	/// <summary>
	/// Contains buttons callbacks used to perform custom actions for debugging and testing
	/// </summary>
	public class DebugActions : MonoBehaviour, IAPIRequestObserver
	{
		/// <summary>
		/// Label to display the current user's id.
		/// </summary>
		[SerializeField]
		private Text _userIdLabel = null;
		
		/// <summary>
		/// Amount of XP that will be added by the debug button for experience
		/// </summary>
		public int xpToAdd = 0;
		
		public ToggleGroup languageToggles;
		
		/// <summary>
		/// The whole object is removed outside debug builds, so none of these button callbacks
		/// exist in release.
		/// </summary>
		private void Awake()
		{
			if (!Debug.isDebugBuild)
				Destroy(gameObject);
		}

		private void Start()
		{
			// Restores the saved language by matching each toggle's child label text. The stored
			// string comes from that same label in SetEditorLanguage, so the two must stay
			// identical.
			if (languageToggles != null && PlayerPrefs.HasKey("DebugLanguage")) {
				string lang = PlayerPrefs.GetString("DebugLanguage");
				Toggle[] toggles = languageToggles.gameObject.GetComponentsInChildren<Toggle>();
				foreach (Toggle toggle in toggles) {
					string strLang = toggle.GetComponentInChildren<Text>().text;
					if (lang == strLang) {
						toggle.SetIsOn(true);
					} else {
						toggle.SetIsOn(false);
					}
				}
			}
			
			if (_userIdLabel != null)
			{
				_userIdLabel.text = "User Id:\n" + UserInfo.Instance.Id;
			}
		}
		
		/// <summary>
		/// Asynchronously resets the current user
		/// </summary>
		public void ResetUser()
		{
			// Prefs are wiped before the request is sent, so the debug language and the
			// notification counter are lost even if the reset fails.
			PlayerPrefs.DeleteAll();
			StormAPI.Instance.PerformRequest<ResetUserMessage>(this);
			// The loading scene stays up until the response arrives: success quits the app and an
			// error returns to the default scene.
			SceneLoader.Instance.ShowLoadingScene();
		}
		
		/// <summary>
		/// Adds a configurable amount of XP to the user
		/// </summary>
		public void AddExperience()
		{
			UserInfo.Instance.Experience += xpToAdd;
		}
				
		/// <summary>
		/// Resets all player prefs
		/// </summary>
		public void ResetPlayerPrefs()
		{
			PlayerPrefs.DeleteAll();
		}
		
		
		public void SyncUserDataWithServer()
		{
			ChangeEventController.Instance.DebugForceSyncError();
		}
		
		/// <summary>
		/// Sets the language of the project
		/// </summary>
		/// <param name='tog'>
		/// Toggle GUI object.
		/// </param>
		public void SetEditorLanguage(Toggle tog)
		{
			// The toggle being switched off also reports here. Only the toggle switching on saves
			// its label.
			if (tog.isOn) {
				string lang = tog.GetComponentInChildren<Text>().text;
				// This key overrides LanguageCode in both DeviceUtils implementations, but only in
				// debug builds.
				PlayerPrefs.SetString("DebugLanguage", lang);
			}
		}
		
		public void ChangeEnvironment() {
			// The scene is added additively, so the current scene keeps running underneath.
			Application.LoadLevelAdditive("SelectEnvironment");
		}
		
		public void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response)
		{
			// clear game context if possible
			GameContextController ctx = (GameContextController)FindObjectOfType(typeof(GameContextController));
			// The cache is cleared only when a controller exists in the loaded scenes.
			if (ctx != null) {
				ctx.DebugClearCache();
			}
			
			Application.Quit();
		}
		
		public void OnAPIRequestError(IAPIRequest request, ResponseMessage response)
		{
			// Null makes FinishLoading fall back to defaultDestinationScene.
			SceneLoader.Instance.FinishLoading(null);
		}
   	}
}
