// Unity engine stand-in: Application (data folder, scene loading, quit, URLs, language).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string _persistentDataPath;

		/// <summary>The folder for saved data; the host or a test chooses it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "GameData");
				return _persistentDataPath;
			}
			set
			{
				_persistentDataPath = value;
				Directory.CreateDirectory(value);
			}
		}

		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; }

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>The URLs that OpenURL was asked to open, oldest first.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>True once Quit was called.</summary>
		public static bool HasQuit { get; private set; }

		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		public static void Quit()
		{
			if (HasQuit) return;
			EngineLoop.SendToAll("OnApplicationQuit", null);
			HasQuit = true;
		}

		public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineLoop.HasScene(levelName); }

		public static void LoadLevel(string name) { EngineLoop.QueueScene(name, false); }

		public static void LoadLevelAdditive(string name) { EngineLoop.QueueScene(name, true); }

		internal static void Reset()
		{
			OpenedUrls.Clear();
			HasQuit = false;
			loadedLevelName = "";
		}
	}

	/// <summary>The device's language.</summary>
	public enum SystemLanguage { English, French, German, Spanish, Italian, Portuguese, Japanese, Korean, Chinese, Russian, Unknown }
}
