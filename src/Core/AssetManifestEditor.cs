/*
 * Manifest variant in which client entries always win: the server table is copied and every client
 * entry then overwrites it, without comparing md5 values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Core
{
public class AssetManifestEditor : AssetManifest
{
	public AssetManifestEditor(AssetBundleManifest bundleManifest)
		: base(bundleManifest)
	{ }

	public override void UpdateLocationManifest(Dictionary<string, AssetMetaInfo> serverManifest, Dictionary<string, AssetMetaInfo> clientManifest)
	{
		this._locationManifest = new Dictionary<string, AssetMetaInfo>(serverManifest);

		foreach (string key in clientManifest.Keys)
		{
			this._locationManifest[key] = clientManifest[key];
		}

		this.CreateBundleLocationDictionary();
	}
}
}
