// Unity engine stand-in: AssetBundle, read from the stand-in's own plain bundle format (a text file, described below).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A bundle file is UTF-8 text, one entry a line; "#" starts a comment line. The first entry is "assetbundle".
	/// "text NAME BASE64" holds a TextAsset named NAME with the given bytes. "manifest" makes the bundle hold the
	/// AssetBundleManifest asset "AssetBundleManifest"; each "bundle NAME HASH [DEPENDENCY ...]" line after it lists a
	/// bundle in it, HASH being 32 hex digits. Asset names are matched without regard to case, as in Unity.
	/// </summary>
	public class AssetBundle : Object
	{
		const string kManifestAssetName = "AssetBundleManifest";

		readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		AssetBundle() { }

		/// <summary>Reads a bundle from its file's bytes; null (with an error logged) if they are not a bundle.</summary>
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			var bundle = new AssetBundle();
			AssetBundleManifest manifest = null;
			bool started = false;
			int lineNumber = 0;
			foreach (string raw in Encoding.UTF8.GetString(binary).Split('\n'))
			{
				lineNumber++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					if (!started)
					{
						if (line != "assetbundle") throw new FormatException("not an asset bundle");
						started = true;
					}
					else if (words[0] == "text" && words.Length == 3)
					{
						bundle._assets[words[1]] = new TextAsset(Convert.FromBase64String(words[2])) { name = Path.GetFileNameWithoutExtension(words[1]) };
					}
					else if (words[0] == "manifest" && words.Length == 1)
					{
						manifest = new AssetBundleManifest { name = kManifestAssetName };
						bundle._assets[kManifestAssetName] = manifest;
					}
					else if (words[0] == "bundle" && words.Length >= 3 && manifest != null)
					{
						manifest.Add(words[1], Hash128.Parse(words[2]), words.Skip(3).ToArray());
					}
					else
					{
						throw new FormatException("unknown entry");
					}
				}
				catch (FormatException e)
				{
					Debug.LogError("Failed to read the asset bundle (line " + lineNumber + ": " + e.Message + ")");
					return null;
				}
			}
			if (!started)
			{
				Debug.LogError("Failed to read the asset bundle (it is empty)");
				return null;
			}
			return bundle;
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		Object LoadAsset(string name, Type type)
		{
			if (_destroyed)
			{
				Debug.LogError("The asset bundle was unloaded; cannot load " + name);
				return null;
			}
			Object asset;
			return _assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }

		public string[] GetAllAssetNames() { return _assets.Keys.ToArray(); }

		/// <summary>Frees the bundle; with true, the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in _assets.Values) asset._destroyed = true;
			}
			_destroyed = true;
		}
	}
}
