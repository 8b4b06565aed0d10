/*
 * Single entry point for downloads. It builds full URLs from BaseUrl, wraps them in Download or
 * AssetBundleDownload, and queues them in a DownloadsContainer capped at MaxActiveDownloads. The
 * queue is kicked after each enqueue unless paused. Pausing only stops new starts, so requests are
 * still queued and returned, and ResumeDownloading kicks the queue again.
 */
using System;
using System.IO;
using UnityEngine;
using Belsavel.Core.Initialization;

namespace Belsavel.Core
{
public class DownloadManager : Singleton<DownloadManager>
{
	private const string kDefaultBaseUrl = "";
	private const int kDefaultMaxActiveDownloads = 2;
	private const int kDefaultVersion = 1;

	private bool _isPaused = false;
	private AssetManagement.DownloadsContainer _downloads;
	
	public bool IsPaused
	{
		get { return this._isPaused; }
	}

	public int MaxActiveDownloads
	{
		get { return kDefaultMaxActiveDownloads; }
	}

	/// <summary>
	/// Picks the host by build environment and appends the OS name as the last path segment, always
	/// over http.
	/// </summary>
	public string ContentUrl
	{
		get
		{
			AppConfig config = AppConfig.Instance;
			string os = DeviceUtils.Instance.OSName;

			string contentUrl = string.Empty;
			if (config.Environment == AppConfig.BuildEnvironment.WORKING_QA)
			{
				contentUrl = config.GameName + ".working.qa.studio.example/images/";
			}
			else if (config.Environment == AppConfig.BuildEnvironment.PROD)
			{
				contentUrl = "static.studio.example/" + config.GameName + "/images/";
			}
			else
			{
				contentUrl = config.Host + "/images/";
			}

			return "http://" + contentUrl + "" + os;
		}
	}

	[SerializeField]
	string _baseUrl;
	public string BaseUrl
	{
		get
		{
			// Computed once and then cached. A value set in the inspector or through the setter
			// takes precedence, and setting empty brings back the computed URL.
			if (string.IsNullOrEmpty(this._baseUrl))
			{
				this._baseUrl = this.ContentUrl;
			}
			return this._baseUrl;
		}
		set { this._baseUrl = value; }
	}
	
	private void Awake()
	{
		// Must run before any download call, because _downloads is created here.
		this._downloads = this.gameObject.GetOrAddComponent<AssetManagement.DownloadsContainer>();
		this._downloads.MaxActiveDownloads = this.MaxActiveDownloads;
	}

	public DownloadRequest<T> DownloadAsset<T>(string fullPathToAsset) where T : class
	{
		string completeUrl = CombineUrl(this.BaseUrl, fullPathToAsset);
		// Only spaces are escaped; every other character passes through unchanged.
		completeUrl = completeUrl.Replace (" ", "%20");
		var download = new Download(completeUrl);
		return this.QueueDownload<T>(download);
	}
	
	public DownloadRequest<AssetBundle> DownloadAssetBundle(string fullPathToAssetBundle, int version = kDefaultVersion)
	{
		// An empty path gives an already-finished error request that is never queued.
		if (string.IsNullOrEmpty(fullPathToAssetBundle))
		{
			return new DownloadRequestError<AssetBundle>("Path is empty");
		}
		string completeUrl = CombineUrl(this.BaseUrl, fullPathToAssetBundle);
		completeUrl = completeUrl.Replace (" ", "%20");
		var download = new AssetBundleDownload(completeUrl, version);
		return this.QueueDownload<AssetBundle>(download);
	}
	
	public DownloadRequest<AssetBundle> DownloadAssetBundle(string fullPathToAssetBundle, Hash128 hash)
	{
		if (string.IsNullOrEmpty(fullPathToAssetBundle))
		{
			return new DownloadRequestError<AssetBundle>("Path is empty");
		}
		string completeUrl = CombineUrl(this.BaseUrl, fullPathToAssetBundle);
		completeUrl = completeUrl.Replace (" ", "%20");
		var download = new AssetBundleDownload(completeUrl, hash);
		return this.QueueDownload<AssetBundle>(download);
	}

	DownloadRequest<T> QueueDownload<T>(Download download) where T : class
	{
		var request = this._downloads.QueueDownload<T>(download);
		this.StartNextDownload();
		return request;
	}

	/// <summary>
	/// Only asks Unity's cache whether this name and hash are stored.
	/// </summary>
	public bool IsAssetBundleDownloaded(string assetBundleName, Hash128 hash)
	{
		return Caching.IsVersionCached(assetBundleName, hash);
	}

	public void PauseDownloading()
	{
		this._isPaused = true;
	}

	public void ResumeDownloading()
	{
		this._isPaused = false;
		this.StartNextDownload();
	}

	void StartNextDownload()
	{
		if (this.IsPaused)
		{
			return;
		}
		
		this._downloads.StartNextDownload();
	}

	private static string CombineUrl(string baseUrl, string path)
	{
		return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
	}
}
}
