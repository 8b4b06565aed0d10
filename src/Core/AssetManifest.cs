/*
 * Combines Unity's dependency manifest with a table from asset key to AssetMetaInfo to answer
 * dependency, hash, asset and bundle-location queries. _bundleLocationMap is derived from the
 * table and is rebuilt by both the constructor and UpdateLocationManifest, so the two never drift
 * apart. Either source may be null or empty, and every query then returns an empty result instead
 * of failing.
 */
using System;
using System.Collections.Generic;
using AssetBundleManifest = UnityEngine.AssetBundleManifest;
using Hash128 = UnityEngine.Hash128;
using System.Linq;

namespace Belsavel.Core
{
public class AssetManifest
{
	protected AssetBundleManifest _dependencyManifest;
	protected Dictionary<string, AssetMetaInfo> _locationManifest;
	protected Dictionary<string, string> _bundleLocationMap;

	public AssetManifest(AssetBundleManifest manifest, Dictionary<string, AssetMetaInfo> assetLocationManifest = null)
	{
		this._dependencyManifest = manifest;
		this._locationManifest = assetLocationManifest;
		this.CreateBundleLocationDictionary();
	}

	/// <summary>
	/// Examples of the merge: a key in both tables with equal md5 keeps the client entry, a key
	/// whose md5 differs or is null on either side takes the server entry, and keys found in only
	/// one table keep that entry.
	/// </summary>
	public virtual void UpdateLocationManifest(Dictionary<string, AssetMetaInfo> serverManifest, Dictionary<string, AssetMetaInfo> clientManifest)
	{
		this._locationManifest = new Dictionary<string, AssetMetaInfo>(clientManifest);
		
		foreach (string key in serverManifest.Keys)
		{
			if (clientManifest.ContainsKey(key))
			{
				AssetMetaInfo clientInfo = clientManifest[key];
				AssetMetaInfo serverInfo = serverManifest[key];
				
				if (clientInfo.md5 != null && serverInfo.md5 != null && clientInfo.md5.SequenceEqual(serverInfo.md5))
				{
					this._locationManifest[key] = clientInfo;
				}
				else
				{
					this._locationManifest[key] = serverInfo;
				}
			}
			else
			{
				this._locationManifest[key] = serverManifest[key];
			}
		}

		this.CreateBundleLocationDictionary();
	}

	protected void CreateBundleLocationDictionary()
	{
		// A fresh map each time, so bundles dropped from the table vanish. If two assets in one
		// bundle list different locations, the last one enumerated wins.
		this._bundleLocationMap = new Dictionary<string, string>();
		
		if (this._locationManifest == null)
		{
			return;
		}

		foreach (var info in this._locationManifest)
		{
			AssetMetaInfo value = info.Value;
			this._bundleLocationMap[value.bundleName] = value.bundleLocation;
		}
	}
	
	public string[] AssetBundleDependencies(string assetBundleName)
	{
		if (this._dependencyManifest == null)
		{
			// An empty array lets callers loop over dependencies without a null check.
			return new string[0];
		}

		return this._dependencyManifest.GetAllDependencies(assetBundleName);
	}

	public Hash128 AssetBundleHash(string assetBundleName)
	{
		if (this._dependencyManifest == null)
		{
			return new Hash128(0,0,0,0);
		}
		return this._dependencyManifest.GetAssetBundleHash(assetBundleName);
	}

	// Given an asset key used to access an asset (Such as Sprite/Zoo/Zoo_Food_Corn_S) return the relevant asset meta info
	public AssetMetaInfo AssetMetaInfoForAssetKey(string assetKey)
	{
		// Null for empty or unknown keys, and when no table was given.
		if (!String.IsNullOrEmpty(assetKey) && this._locationManifest != null && this._locationManifest.ContainsKey(assetKey))
		{
			return this._locationManifest[assetKey];
		}
		
		return null;
	}

	// Given a bundle name, return a url to where that bundle should be downloaded from.
	public string AssetBundleLocationForAssetBundleName(string assetBundleName)
	{
		// Null for empty or unknown bundle names.
		if (!String.IsNullOrEmpty(assetBundleName) && this._bundleLocationMap.ContainsKey(assetBundleName))
		{
			return this._bundleLocationMap[assetBundleName];
		}
		
		return null;
	}
}
}
