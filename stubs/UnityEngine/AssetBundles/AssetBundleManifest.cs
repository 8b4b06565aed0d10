// Unity engine stand-in: AssetBundleManifest, the asset bundles' hashes and dependencies, read from the "bundle" lines of a manifest bundle.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The asset "AssetBundleManifest" of a manifest bundle: for each bundle name its hash and the bundles it
	/// depends on.
	/// </summary>
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, Hash128> _hashes = new Dictionary<string, Hash128>();
		readonly Dictionary<string, string[]> _dependencies = new Dictionary<string, string[]>();

		internal AssetBundleManifest() { }

		internal void Add(string bundleName, Hash128 hash, string[] dependencies)
		{
			_hashes[bundleName] = hash;
			_dependencies[bundleName] = dependencies;
		}

		/// <summary>The bundle's dependencies, direct and indirect; none for a bundle the manifest does not list.</summary>
		public string[] GetAllDependencies(string assetBundleName)
		{
			var all = new List<string>();
			var pending = new Stack<string>();
			pending.Push(assetBundleName);
			while (pending.Count > 0)
			{
				string[] direct;
				if (!_dependencies.TryGetValue(pending.Pop(), out direct)) continue;
				foreach (string dependency in direct)
				{
					if (dependency == assetBundleName || all.Contains(dependency)) continue;
					all.Add(dependency);
					pending.Push(dependency);
				}
			}
			return all.ToArray();
		}

		/// <summary>The bundle's hash; all zeros for a bundle the manifest does not list (or no name).</summary>
		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 hash = default(Hash128);
			if (assetBundleName != null) _hashes.TryGetValue(assetBundleName, out hash);
			return hash;
		}
	}
}
