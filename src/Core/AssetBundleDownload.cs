/*
 * Downloads an asset bundle through Unity's cache. The cache entry is keyed by either an integer
 * version or a content hash, depending on which constructor was used.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using Hash128 = UnityEngine.Hash128;
using WWW = UnityEngine.WWW;

namespace Belsavel.Core
{
public class AssetBundleDownload : Download
{
	private const int kDefaultVersion = 1;
	private const int kNoVersion = -1;

	private int _version;
	private Hash128 _hash;

	public AssetBundleDownload(string url, int version = kDefaultVersion) : base(url)
	{
		this._version = version;
	}
	
	public AssetBundleDownload(string url, Hash128 hash) : base(url)
	{
		this._version = kNoVersion;
		this._hash = hash;
	}

	protected override WWW CreateRequest(string url)
	{
		// kNoVersion marks that the hash constructor was used. Otherwise, the same version number
		// returns the cached copy until the caller passes another one.
		if (this._version == kNoVersion)
		{
			return WWW.LoadFromCacheOrDownload(url, this._hash);
		}
		else
		{
			return WWW.LoadFromCacheOrDownload(url, this._version);
		}
	}
}
}
