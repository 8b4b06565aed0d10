/*
 * Serializable entry for one asset key: its path inside the bundle, the bundle's name and download
 * location, and an md5 byte array compared when merging tables.
 */
using System;
using System.Runtime.CompilerServices;

namespace Belsavel.Core
{
[Serializable]
public class AssetMetaInfo
{
	public string assetName;
	public string assetPath;
	public string bundleName;
	public string bundleLocation;
	public byte[] md5;
	
	public AssetMetaInfo(string assetName, string assetPath, string bundleName, string bundleLocation, byte[] md5)
	{
		this.assetName = assetName;
		this.assetPath = assetPath;
		this.bundleName = bundleName;
		this.bundleLocation = bundleLocation;
		this.md5 = md5;
	}
}
}
