// Unity engine stand-in: Resources, loading the game's Resources folder (src/Resources, copied beside the program) by name.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".pb" };
		static readonly string[] ImageExtensions = { ".png", ".jpg" };
		static readonly string[] AudioExtensions = { ".ogg", ".wav", ".mp3" };

		/// <summary>The folder that holds the resources; by default "Resources" beside the program.</summary>
		public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(folder)) return null;
			string prefab = Path.Combine(folder, name + ".prefab");
			if (File.Exists(prefab) && type.IsAssignableFrom(typeof(GameObject))) return PrefabDefinition.Load(prefab);
			string controller = Path.Combine(folder, name + ".controller");
			if (File.Exists(controller) && type.IsAssignableFrom(typeof(RuntimeAnimatorController))) return RuntimeAnimatorController.Load(controller, name);
			foreach (string file in Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == name))
			{
				string extension = Path.GetExtension(file);
				if (TextExtensions.Contains(extension) && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				// Art and sound files are placeholders: whatever they hold, they load as a blank texture or a silent clip.
				if (ImageExtensions.Contains(extension) && type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D { name = name };
				if (AudioExtensions.Contains(extension) && type.IsAssignableFrom(typeof(AudioClip))) return new AudioClip { name = name };
			}
			return null;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load<T>(path), isDone = true };
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	/// <summary>A request for a resource; the stand-in loads it at once.</summary>
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>A text or bytes file from the resources.</summary>
	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		public TextAsset(byte[] bytes) { _bytes = bytes; }

		public byte[] bytes { get { return _bytes; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
	}
}
