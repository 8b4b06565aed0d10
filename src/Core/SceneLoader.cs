using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Loads the loading scene and the destination scene
	/// </summary>
	public class SceneLoader : Singleton<SceneLoader>
	{
		/// <summary>
		/// Stores the loading screen's scene
		/// </summary>
		public string loadingScene;
		/// <summary>
		/// Used when FinishLoading gets a null or empty name.
		/// </summary>
		public string defaultDestinationScene;
		
		/// <summary>
		/// Sets the loading screen
		/// </summary>
		public void ShowLoadingScene()
		{
			// A non-additive load destroys every object not marked DontDestroyOnLoad.
			Application.LoadLevel(loadingScene);
		}
		
		public void FinishLoading(string destinationScene = null)
		{
			// Both null and "" fall back to the default scene.
			if (string.IsNullOrEmpty(destinationScene))
			{
				destinationScene = defaultDestinationScene;
			}
			Application.LoadLevel(destinationScene);
		}
	}
}
