// Unity engine stand-in: Caching, the device's cache of downloaded asset bundles (files under Application.persistentDataPath).
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each bundle that WWW.LoadFromCacheOrDownload fetched, by the file name of its URL (as Unity does, the
	/// domain and path are stripped) and its version hash, in "AssetBundleCache/NAME/HASH" under the data folder.
	/// </summary>
	public static class Caching
	{
		static string PathOf(string url, Hash128 hash)
		{
			string file = url.Split('?')[0].TrimEnd('/');
			file = file.Substring(file.LastIndexOf('/') + 1);
			return Path.Combine(Application.persistentDataPath, "AssetBundleCache", Uri.EscapeDataString(file), hash.ToString());
		}

		/// <summary>False for no URL (an asset that no manifest lists has no bundle).</summary>
		public static bool IsVersionCached(string url, Hash128 hash) { return url != null && File.Exists(PathOf(url, hash)); }

		/// <summary>The cached bytes of this version of the bundle, or null.</summary>
		internal static byte[] Read(string url, Hash128 hash)
		{
			string path = PathOf(url, hash);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>Keeps a downloaded version of the bundle.</summary>
		internal static void Write(string url, Hash128 hash, byte[] bytes)
		{
			string path = PathOf(url, hash);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, bytes);
		}
	}
}
