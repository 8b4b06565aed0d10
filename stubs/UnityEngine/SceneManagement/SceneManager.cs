// Unity engine stand-in: SceneManager, loading a scene registered by the host under its name.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineLoop.QueueScene(sceneName, false); }
	}
}
