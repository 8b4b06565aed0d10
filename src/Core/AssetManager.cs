/*
 * Maps asset keys to bundles and loads assets through one loader per bundle, downloading a bundle
 * and its dependencies on demand. Initialization builds an AssetManifest from a dependency
 * manifest plus a server and a client location table, either synchronously from Resources
 * (InitializeBeforeLogin) or by coroutine over the network (Initialize). IsInitialized turns true
 * once _manifest is set. LoadAsset resolves a key to a loader name and asset path, then loads at
 * once, queues a DelayedAssetLoadRequest while LoadAssetBundle fetches bundles, or returns an
 * error request. Loaders live in _assetLoaders, are pruned by a repeating
 * GarbageCollectLoadedAsset and unloaded on destroy.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Belsavel.Core.Initialization;
using Belsavel.Core.GameContext;

namespace Belsavel.Core {
public class AssetManager : Singleton<AssetManager>, IInitializable
{
	/// <summary>
	/// Set to 1 in PlayerPrefs when InternalInitialize runs to its end, even if the location table
	/// download failed along the way.
	/// </summary>
	public const string kHasCachedManifestsKey = "assetManager.hasCachedManifests";
	
	/// <summary>
	/// Resources path of the client location table, read by both initialization paths.
	/// </summary>
	private const string kResourceBundle = "Manifest/resourceManifest";
	private const string kAssetMetaInfoBundleName = "assetBundleManifest";
	/// <summary>
	/// Name of the serialized table asset inside the downloaded location bundle.
	/// </summary>
	private const string kAssetMetaInfoFileName = "assetBundleManifest.bytes";
	/// <summary>
	/// Key of the built-in Resources loader in _assetLoaders; it is also one of kReservedPaths.
	/// </summary>
	private const string kResourceLoader         = "Resources";
	
	/// <summary>
	/// Loader names that never need downloading: IsLoaderFinishedDownloading reports them finished
	/// without asking the cache.
	/// </summary>
	private static readonly HashSet<string> kReservedPaths = new HashSet<string>(new[]{"Resources", "StreamingData", "PersistentData"});

	public bool IsInitialized
	{
		// Both init paths assign _manifest only as their last step, and nothing here resets it to
		// null, so a re-initialization keeps this true.
		get { return _manifest != null; }
	}

	public bool InitializedFailed { get { return false; } }

	public string InitializeErrorMessage { get { return _initializeErrorMessage; } }

	public float assetCacheUnloadTime = 10f;
	/// <summary>
	/// Seconds before the first GarbageCollectLoadedAsset call and between later calls; the value
	/// is read only when InvokeRepeating is scheduled.
	/// </summary>
	public float assetGCInterval = 10;
	
	const string kStreamingData = "StreamingData";
	const string kPersistentData = "PersistentData";

	/// <summary>
	/// Resources assets used only by BootstrapInitialize: the raw bytes of a bundle holding the
	/// dependency manifest, and a serialized table used in place of the server table.
	/// </summary>
	string kBundleManifestName = "androidBootstrapDependencyManifest";
	string kServerManifestPath = "Manifest/androidAssetBundleManifest";
	
	/// <summary>
	/// Collections are created here, so Initialize and LoadAsset must not run before Awake. The
	/// event subscription is undone in OnDestroy.
	/// </summary>
	private void Awake()
	{
		_initializeErrorMessage = string.Empty;
		_assetLoaders = new Dictionary<string, IAssetLoader>();
		_downloadingAssetLoaders = new Dictionary<string, IList<DelayedAssetLoadRequest>>();

		GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
	}

	void Start()
	{
		// Without this flag, a caller must invoke Initialize or InitializeBeforeLogin itself.
		if (this.initializeOnStart)
			this.Initialize ();
	}
	
	protected override void OnDestroy()
	{
		// Loaders are unloaded before the base singleton teardown runs.
		this.UnloadAllAssetBundles();
		GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;

		base.OnDestroy();
	}

	public bool breakOnManifestLoadFail;
	public bool initializeOnStart;

	/// <summary>
	/// Relative path made of the app version and OS name; DownloadManager prefixes BaseUrl when
	/// downloading.
	/// </summary>
	string DependencyManifestUrl
	{
		get
		{
			string version = AppConfig.Instance.Version;
			return Path.Combine(version, DeviceUtils.Instance.OSName);
		}
	}
	
	string LocationManifestUrl
	{
		get
		{
			string version = AppConfig.Instance.Version;
			return Path.Combine(version, kAssetMetaInfoBundleName);
		}
	}

	/// <summary>
	/// Only SystemDataVersion matters here. The hash of its string becomes _sdvHash, which
	/// InternalInitialize passes as the cache version, so a new value forces fresh manifest
	/// downloads.
	/// </summary>
	void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
	{
		if (updatedKeys.ContainsKey("SystemDataVersion"))
		{
			string sdv = updatedKeys["SystemDataVersion"] as string;
			// Null, non-string and empty values are ignored and keep the previous hash.
			if (string.IsNullOrEmpty(sdv))
			{
				return;
			}

			int oldHash = this._sdvHash;
			this._sdvHash = sdv.GetHashCode();

			// Repeated updates with the same string produce the same hash and do not
			// re-initialize.
			if (oldHash != this._sdvHash)
			{
				this.HandleSdvHashUpdated();
			}
		}
	}

	void HandleSdvHashUpdated()
	{
		// Before the first initialization nothing is re-run; the first Initialize will pick up the
		// new _sdvHash anyway.
		if (!IsInitialized)
		{
			return;
		}
		
		this.Initialize();
	}

	/// <summary>
	/// Asynchronous path. It makes sure the Resources loader exists, then runs InternalInitialize
	/// as a coroutine, so IsInitialized is still false (on a first run) when this returns.
	/// </summary>
	public void Initialize()
	{
		this.AddResourceLoader();
		this.StartCoroutine(this.InternalInitialize());
	}

	/// <summary>
	/// Synchronous path from Resources only. On return IsInitialized is true unless one of the
	/// three required assets was missing.
	/// </summary>
	public void InitializeBeforeLogin()
	{
		this.AddResourceLoader();
		this.BootstrapInitialize();
	}

	private void BootstrapInitialize()
	{
		this._initializeErrorMessage = string.Empty;

		AssetBundleManifest bundleManifest = null;
		TextAsset bundleManifestAsset = Resources.Load<TextAsset>(kBundleManifestName);
		if(bundleManifestAsset != null)
		{
			// The bytes are opened as an in-memory bundle. Unload(false) drops the bundle but
			// keeps the manifest object just taken from it.
			AssetBundle manifestBundle = AssetBundle.CreateFromMemoryImmediate(bundleManifestAsset.bytes);
			bundleManifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			manifestBundle.Unload(false);
		}
		else
		{
			// Each missing piece appends to the error message and returns before _manifest is
			// assigned, so the previous state stays in force.
			this._initializeErrorMessage += "No Manifest";
			return;
		}

		Dictionary<string, AssetMetaInfo> fullManifest = new Dictionary<string, AssetMetaInfo>();
		TextAsset fullManifestAsset = Resources.Load<TextAsset>(kServerManifestPath);
		if (fullManifestAsset != null)
		{
			fullManifest = this.DeserializeManifest(fullManifestAsset);
		}
		else
		{
			this._initializeErrorMessage += "No Manifest";
			return;
		}

		TextAsset resourceManifestTextAsset = Resources.Load<TextAsset>(kResourceBundle);
		
		if (resourceManifestTextAsset == null)
		{
			this._initializeErrorMessage += "No Resource Manifest";
			return;
		}

		Dictionary<string, AssetMetaInfo> localResourceManifest = this.DeserializeManifest(resourceManifestTextAsset);
		// The factory returns AssetManifestEditor, so client table entries override server ones in
		// the merge below.
		this._manifest = AssetManifestFactory.MakeAssetManifest(bundleManifest);

		this._manifest.UpdateLocationManifest(fullManifest, localResourceManifest);
		
		// Starts the periodic loader cleanup; both init paths schedule it.
		this.InvokeRepeating("GarbageCollectLoadedAsset", this.assetGCInterval, this.assetGCInterval);
	}
	
	private IEnumerator InternalInitialize()
	{
		this._initializeErrorMessage = string.Empty;
		
		// Uses _sdvHash as the version, so the cached manifest bundle is reused until
		// SystemDataVersion changes.
		DownloadRequest<AssetBundle> request =
			DownloadManager.Instance.DownloadAssetBundle(DependencyManifestUrl, version: this._sdvHash);
		yield return this.StartCoroutine(request);

		AssetBundleManifest bundleManifest = null;

		if (request.DownloadAsset != null)
		{
			AssetBundle manifestBundle = request.DownloadAsset;
			AssetBundleRequest assetRequest = manifestBundle.LoadAssetAsync("AssetBundleManifest", typeof(AssetBundleManifest));
			yield return assetRequest;

			if (assetRequest.asset != null)
			{
				bundleManifest = assetRequest.asset as AssetBundleManifest;
			}
			
			// Unload(false) keeps bundleManifest usable after the bundle itself is released.
			manifestBundle.Unload(false);
		}
		else
		{
			string error = "No Manifest";
			if (request.Error != null)
			{
				error = request.Error;
			}
			this._initializeErrorMessage += error;
			
			// Without this flag, initialization goes on with a null bundleManifest. AssetManifest
			// then reports no dependencies for any bundle.
			if (this.breakOnManifestLoadFail)
			{
				yield break;
			}
		}

		// Stays empty if the download fails, so the merge uses only the client table.
		Dictionary<string, AssetMetaInfo> serverManifest = new Dictionary<string, AssetMetaInfo>();
		DownloadRequest<AssetBundle> assetManifestRequest =
			DownloadManager.Instance.DownloadAssetBundle(LocationManifestUrl, version: this._sdvHash);
		yield return this.StartCoroutine(assetManifestRequest);
		
		if (assetManifestRequest.DownloadAsset != null)
		{
			AssetBundle bundle = assetManifestRequest.DownloadAsset;
			
			AssetBundleRequest assetRequest = bundle.LoadAssetAsync(kAssetMetaInfoFileName, typeof(TextAsset));
			yield return assetRequest;
			
			// DeserializeManifest turns a null asset or a failed read into an empty table.
			serverManifest = this.DeserializeManifest(assetRequest.asset as TextAsset);
			
			bundle.Unload(false);
		}
		else
		{
			string error = "No Manifest";
			if (assetManifestRequest.Error != null)
			{
				error = assetManifestRequest.Error;
			}
			this._initializeErrorMessage += error;
		}

		ResourceRequest resourceRequest = Resources.LoadAsync<TextAsset>(kResourceBundle);
		yield return resourceRequest;
		
		Dictionary<string, AssetMetaInfo> clientManifest =
			this.DeserializeManifest(resourceRequest.asset as TextAsset);

		// The manifest is swapped only here, at the end, so LoadAsset keeps using the previous one
		// during a re-initialization.
		this._manifest = AssetManifestFactory.MakeAssetManifest(bundleManifest);
		
		this._manifest.UpdateLocationManifest(serverManifest, clientManifest);
		
		this.InvokeRepeating("GarbageCollectLoadedAsset", this.assetGCInterval, this.assetGCInterval);
		
		// Also reached after download errors, unless breakOnManifestLoadFail stopped the coroutine
		// earlier.
		PlayerPrefs.SetInt(kHasCachedManifestsKey, 1);
	}

	/// <summary>
	/// Idempotent, so repeated Initialize calls keep the existing Resources loader.
	/// </summary>
	private void AddResourceLoader()
	{
		if (this._assetLoaders.ContainsKey(kResourceLoader))
			return;
		
		var loader = new ResourcesLoader(kResourceLoader);
		this._assetLoaders[kResourceLoader] = loader;
	}

	public AssetLoadRequest LoadAsset(string assetKey, bool downloadIfNecessary = true)
	{
		if (!this.IsInitialized)
		{
			return this.CreateAssetLoadRequestError(error: "Trying to load an asset before the asset manager is initialized");
		}

		if (assetKey == null)
		{
			return this.CreateAssetLoadRequestError(error: "Trying to load a null asset");
		}

		string loaderName = AssetLoaderNameFromAssetKey(assetKey);
		string assetName = AssetPathFromAssetKey(assetKey);
		// Keys missing from the location table, and entries whose bundle or path is null, end
		// here.
		if (loaderName == null || assetName == null)
		{
			return
				this.CreateAssetLoadRequestError(
					error:
						string.Format("The asset was not found in the location manifest.\nAsset: {0}", assetKey));
		}

		// If the loader is here, we can immediately start the loading.
		if (this.IsLoaderFullyLoaded(loaderName))
		{
			// Fully loaded means the loader for this bundle and the loaders for all of its
			// dependencies are registered.
			return this._assetLoaders[loaderName].LoadAsset(assetName);
		}
		// This is an optimization. We sometimes want to start downloading an asset ASAP and delay the loading as much as possible 
		// in order to give priority to what's being shown on the screen. This is essentially a delayed handle, which has a handle into 
		// another handle until it's loaded.
		else if (downloadIfNecessary || this.IsLoaderFinishedDownloading(loaderName))
		{
			// This branch is also taken when downloadIfNecessary is false but the bundle is
			// already in the cache. Example: a request for bundle "b" while "b" is downloading
			// joins the existing list; only the first request for "b" starts LoadAssetBundle.
			var delayedRequest = new DelayedAssetLoadRequest(assetName);
			if (this._downloadingAssetLoaders.ContainsKey(loaderName))
			{
				this._downloadingAssetLoaders[loaderName].Add(delayedRequest);
			}
			else
			{
				this._downloadingAssetLoaders[loaderName] = new List<DelayedAssetLoadRequest>();
				this._downloadingAssetLoaders[loaderName].Add(delayedRequest);
				this.StartCoroutine(this.LoadAssetBundle(loaderName));
			}
			return delayedRequest;
		}
		else
		{
			return
				this.CreateAssetLoadRequestError(
					error:
						string.Format("Asset is not on client and won't be downloaded.\nAsset:{0}", assetKey));
		}

	}

	private AssetLoadRequestError CreateAssetLoadRequestError(string error)
	{
		return new AssetLoadRequestError(error);
	}

	// Download a loader without actually loading it into memory. This is useful for large groups of assets.
	public AssetLoadRequest CacheLoader(string loaderName)
	{
		// Returns null when the manager is not initialized, the name is null, or the bundle is
		// already cached. Dependencies are not fetched, but the bundle's loader is registered once
		// its download succeeds.
		if (!this.IsInitialized || loaderName == null || this.IsLoaderFinishedDownloading(loaderName))
		{
			return null;
		}

		DownloadRequest<AssetBundle> request = this.DownloadAssetBundle(loaderName);
		this.StartCoroutine(this.LoadDownloadingAsset(loaderName, request));
		return new AssetLoaderDownloadRequest(request);
	}

	private IEnumerator LoadAssetBundle(string loaderName)
	{
		// GetAllDependencies returns direct and indirect dependencies, so one pass covers the
		// whole tree.
		string[] dependencies = this._manifest.AssetBundleDependencies(loaderName);
		List<IAsyncRequest> requests = new List<IAsyncRequest>(dependencies.Length + 1);

		// Get all the asset bundles this tsset depends on.
		foreach (string dependentLoader in dependencies)
		{
			// Loaders that are already registered are skipped. Every download here runs in
			// parallel and registers its own loader through LoadDownloadingAsset.
			if (!this._assetLoaders.ContainsKey(dependentLoader))
			{
				var dependentRequest = this.DownloadAssetBundle(dependentLoader);
				requests.Add(dependentRequest);
				this.StartCoroutine(this.LoadDownloadingAsset(dependentLoader, dependentRequest));
			}
		}

		// Now get this asset bundle.
		if (!this._assetLoaders.ContainsKey(loaderName))
		{
			// The bundle itself gets the same treatment. If every loader already exists, the batch
			// is empty.
			var downloadRequest = this.DownloadAssetBundle(loaderName);
			this.StartCoroutine(this.LoadDownloadingAsset(loaderName, downloadRequest));
			requests.Add(downloadRequest);
		}
		
		var batch = new BatchAsyncRequest(requests);
		// Waits until every queued download has finished, whether it succeeded or failed.
		yield return this.StartCoroutine(batch);

		// At this point, the bundle and all it's dependencies are either in memory or there was an error. If the load
		// was successful, we want to start any actual asset loads that were delayed.
		if (IsLoaderFullyLoaded(loaderName))
		{
			// Every request that queued up while the bundle was fetched is now bound to a real
			// load on the bundle's loader.
			foreach (var request in this._downloadingAssetLoaders[loaderName])
			{
				request.DelayedLoadRequest = this._assetLoaders[loaderName].LoadAsset(request.AssetName);
			}
		}
		// If the request failed, cancel the live requests which will result in failures on the rest.
		else
		{
			// A canceled request reports IsFinished with its cancel error, so callers waiting on
			// it resume. The list is then removed, which lets a later LoadAsset for this bundle
			// start a fresh attempt.
			foreach (var request in this._downloadingAssetLoaders[loaderName])
			{
				request.CancelRequest();
			}
		}
		
		// Finally, we're done with this asset bundle.
		this._downloadingAssetLoaders.Remove(loaderName);
	}

	/// <summary>
	/// Registers a loader only on success. A failed download leaves no loader, so
	/// IsLoaderFullyLoaded stays false for that bundle.
	/// </summary>
	private IEnumerator LoadDownloadingAsset(string loaderName, DownloadRequest<AssetBundle> downloadRequest)
	{
		yield return this.StartCoroutine(downloadRequest);
		if (downloadRequest.Error == null)
		{
			var loader = AssetBundleLoaderFactory.MakeAssetBundleLoader(downloadRequest.DownloadAsset, loaderName);
			this.AddAssetLoader(loader);
		}
	}

	public bool IsLoaderFinishedDownloading(string name)
	{
		if (!this.IsInitialized)
		{
			return false;
		}

		if (kReservedPaths.Contains(name))
		{
			return true;
		}
		
		// Checks the Unity cache for this name with the manifest's hash; nothing is downloaded
		// here.
		return DownloadManager.Instance.IsAssetBundleDownloaded(name, hash: this._manifest.AssetBundleHash(name));
	}

	public bool IsAssetDownloaded(string assetName)
	{
		string bundleName = AssetLoaderNameFromAssetKey(assetName);
		return this.IsLoaderFinishedDownloading(bundleName);
	}
	
	private bool IsLoaderFullyLoaded(string name)
	{
		// If the bundle isn't downloaded, it's definitely not loaded.
		if (!this._assetLoaders.ContainsKey(name))
		{
			return false;
		}

		// Make sure the dependency bundles are loaded.
		string[] dependencies = _manifest.AssetBundleDependencies(name);
		// Each dependency needs its own registered loader; any one missing makes the whole check
		// false.
		foreach (string dependentBundle in dependencies)
		{
			if (!this._assetLoaders.ContainsKey(dependentBundle))
			{
				return false;
			}
		}

		return true;
	}
	
	DownloadRequest<AssetBundle> DownloadAssetBundle(string assetBundleName)
	{
		// An unknown bundle gets a null location, which DownloadManager turns into a finished
		// "Path is empty" error request.
		string location = this._manifest.AssetBundleLocationForAssetBundleName(assetBundleName);
		Hash128 hash = this._manifest.AssetBundleHash(assetBundleName);
		return DownloadManager.Instance.DownloadAssetBundle(location, hash: hash);
	}

	string AssetLoaderNameFromAssetKey(string assetKey)
	{
		// Null for empty or unknown keys, which LoadAsset reports as not found.
		AssetMetaInfo info = this._manifest.AssetMetaInfoForAssetKey(assetKey);
		if (info != null)
		{
			return info.bundleName;
		}

		return null;
	}
	
	string AssetPathFromAssetKey(string assetKey)
	{
		AssetMetaInfo info = this._manifest.AssetMetaInfoForAssetKey(assetKey);
		if (info != null)
		{
			return info.assetPath;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns an empty table for a null asset and for any read error, so callers never see an
	/// exception from a bad manifest.
	/// </summary>
	Dictionary<string, AssetMetaInfo> DeserializeManifest(TextAsset asset)
	{
		if (asset == null)
		{
			return new Dictionary<string, AssetMetaInfo>();
		}
		
		try
		{
			IFormatter formatter = new BinaryFormatter();
			// Every type named in the stream goes through ManifestSerializationBinder, and a
			// rejected type throws.
			formatter.Binder = new ManifestSerializationBinder();
			using (var stream = new MemoryStream(asset.bytes))
			{
				return formatter.Deserialize(stream) as Dictionary<string, AssetMetaInfo>;
			}
		}
		catch (Exception)
		{}

		// Reached after any exception, including a rejected type, with the same result as a
		// missing asset.
		return new Dictionary<string, AssetMetaInfo>();
	}
	
	void AddAssetLoader(IAssetLoader loader)
	{
		// Preloading starts but is not awaited; the loader is registered and usable immediately.
		this.StartCoroutine(loader.PreloadAssets());
		this._assetLoaders[loader.Name] = loader;
	}
	
	void GarbageCollectLoadedAsset()
	{
		// Keys are copied first because removing entries while enumerating the dictionary would
		// throw. A loader that reports it unloaded itself is dropped, so the next LoadAsset for it
		// downloads or loads its bundle again.
		List<string> loaders = new List<string>(this._assetLoaders.Keys);
		foreach (string loader in loaders)
		{
			if (this._assetLoaders[loader].UnloadIfNecessary())
			{
				this._assetLoaders.Remove(loader);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	void UnloadAllAssetBundles()
	{
		// Entries stay in the dictionary; only OnDestroy calls this.
		List<string> loaders = new List<string>(this._assetLoaders.Keys);
		foreach (string loader in loaders)
		{
			this._assetLoaders[loader].Unload();
		}
	}

	// Only lets the manifest's own types through when reading a manifest.
	sealed class ManifestSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Accepts AssetMetaInfo by its full type name. Otherwise it accepts only
		/// System.Collections.Generic types from mscorlib whose whole type tree passes
		/// IsManifestType, and throws for anything else. Example: Dictionary&lt;string,
		/// AssetMetaInfo&gt; passes because string and AssetMetaInfo pass; List&lt;object&gt; is
		/// rejected because object is neither primitive nor string.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(AssetMetaInfo).FullName)
			{
				return typeof(AssetMetaInfo);
			}

			if (typeName != null && assemblyName != null &&
			    typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal) &&
			    assemblyName.StartsWith("mscorlib", StringComparison.Ordinal))
			{
				// With false, an unresolvable name yields null instead of an exception and falls
				// through to the throw.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type != null && IsManifestType(type))
				{
					return type;
				}
			}

			throw new SerializationException("Unexpected type in asset manifest: " + typeName);
		}

		/// <summary>
		/// Recurses through array element types and generic arguments. The md5 field's byte[]
		/// passes as an array of the primitive byte.
		/// </summary>
		private static bool IsManifestType(Type type)
		{
			if (type == typeof(AssetMetaInfo) || type == typeof(string) || type.IsPrimitive)
			{
				return true;
			}

			if (type.IsArray)
			{
				return IsManifestType(type.GetElementType());
			}

			if (type.Namespace != "System.Collections.Generic" || type.Assembly != typeof(object).Assembly)
			{
				return false;
			}

			foreach (Type argument in type.GetGenericArguments())
			{
				if (!IsManifestType(argument))
				{
					return false;
				}
			}

			return true;
		}
	}

	#region Variables

	/// <summary>
	/// Null until an initialization path finishes.
	/// </summary>
	AssetManifest _manifest;
	/// <summary>
	/// Registered loaders keyed by loader name, including the Resources loader.
	/// </summary>
	Dictionary<string, IAssetLoader> _assetLoaders;
	/// <summary>
	/// Bundles with a LoadAssetBundle coroutine running, each with the delayed requests waiting on
	/// it.
	/// </summary>
	Dictionary<string, IList<DelayedAssetLoadRequest>> _downloadingAssetLoaders;
	/// <summary>
	/// Cache version for manifest downloads; it is 0 until a SystemDataVersion arrives.
	/// </summary>
	int _sdvHash;
	string _initializeErrorMessage;
	
	#endregion
}
}
