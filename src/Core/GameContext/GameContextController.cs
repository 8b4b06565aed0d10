/*
 * Keeps the game context built from API responses in memory, merges the model messages it carries
 * into registered cache components, tells property observers about changes, and saves everything
 * to offline cache files. Init must run before responses arrive or anything is saved, because it
 * creates the context cache and the writer and subscribes to the API success and error events.
 * Each response passes through UpdateGameContext while holding the _cacheComponents lock. That
 * path replaces or merges the context, writes models, applies patches, notifies observers and
 * starts a background save. TryLoadFromCache restores state at startup and falls back to a bundled
 * bootstrap response when versioned system data can't be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Belsavel.Core.API;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Core.GameContext
{
	public class GameContextController : MonoBehaviour, IPropertyObservable<GameContextMessage>
	{
		public delegate void GameContextUpdatedCallback(Dictionary<string, object> updatedKeys);

		/// <summary>
		/// Reads the owning controller's context and components directly, so the data it writes is
		/// whatever the controller holds at the moment the locks are taken.
		/// </summary>
		private class OfflineCacheWriter
		{
			private string _persistentDataPath;

			private Thread _offlineCacheWritingThread;

			private GameContextController _gameContextController;

			private object _cacheWritingLock = new object();

			private GameContextMessage GameContextMessage
			{
				get
				{
					return _gameContextController._gameContext;
				}
			}

			private string SystemDataVersion
			{
				get
				{
					return _gameContextController._gameContext.SystemDataVersion;
				}
			}

			public OfflineCacheWriter(GameContextController gameContextController)
			{
				_gameContextController = gameContextController;
				// Captured here, on the constructing thread, so the background write never has to
				// call the Unity API to find the folder.
				_persistentDataPath = Application.persistentDataPath;
			}

			/// <summary>
			/// Each call starts a new thread, and overlapping saves queue on the locks instead of
			/// running together.
			/// </summary>
			public void SaveToOfflineCacheAsyncronized()
			{
				_offlineCacheWritingThread = new Thread(delegate()
				{
					SaveToOfflineCacheSyncronized();
				});
				_offlineCacheWritingThread.Start();
			}

			public void SaveToOfflineCacheSyncronized()
			{
				// The lock serializes background writes, since each save starts a new thread, with
				// the synchronous write in OnDestroy. The components lock keeps the main thread
				// from changing the context or components while they are written.
				Monitor.Enter(_cacheWritingLock);
				Monitor.Enter(_gameContextController._cacheComponents);
				try
				{
					// The versioned component paths need the system data version, so without it
					// nothing is written, not even the main context file.
					if (this.GameContextMessage == null || string.IsNullOrEmpty(this.SystemDataVersion))
					{
						Debug.LogWarning("No GameContextMessage or SystemDataVersion found when trying to cache");
						return;
					}
					ProtobufCache<SelfDescribingProtobufMessage> protobufCache = null;
					foreach (GameContextCacheComponent cacheComponent in _gameContextController._cacheComponents.Values)
					{
						// Components with no model, or that ask not to be cached, are skipped, and
						// a ProtobufCacheException for one component is logged without stopping
						// the rest.
						if (cacheComponent.ModelMessage == null || cacheComponent.ShouldNotCache())
						{
							continue;
						}
						protobufCache = new ProtobufCache<SelfDescribingProtobufMessage>(cacheComponent.GetCachePathWithSDV(this.SystemDataVersion));
						try
						{
							protobufCache.WriteToCache(new SelfDescribingProtobufMessage(cacheComponent.ModelMessage));
						}
						catch (ProtobufCacheException ex)
						{
							Debug.LogWarning("Exception caught when trying to cache message for property " + cacheComponent.PropertyName + ": " + ex.ToString() + ": " + ex.StackTrace);
						}
					}
					// Written after the components, and its exceptions aren't caught here, but the
					// finally block still releases both locks.
					_gameContextController._gameContextCache.WriteToCache(this.GameContextMessage);
					CleanupOldCacheFiles();
				}
				finally
				{
					Monitor.Exit(_gameContextController._cacheComponents);
					Monitor.Exit(_cacheWritingLock);
				}
			}

			private string[] GetAllVersionedSystemDataCacheFiles()
			{
				return Directory.GetFiles(_persistentDataPath, "sdv*.pb");
			}

			/// <summary>
			/// Deletes every sdv*.pb file whose full path doesn't contain the current version as a
			/// substring. For example, with version "42", any matching file whose path contains
			/// "42" is kept and all others are deleted.
			/// </summary>
			private void CleanupOldCacheFiles()
			{
				string[] allVersionedSystemDataCacheFiles = GetAllVersionedSystemDataCacheFiles();
				if (allVersionedSystemDataCacheFiles != null && allVersionedSystemDataCacheFiles.Length > 0)
				{
					for (int i = 0; i < allVersionedSystemDataCacheFiles.Length; i++)
					{
						if (!allVersionedSystemDataCacheFiles[i].Contains(this.SystemDataVersion))
						{
							File.Delete(allVersionedSystemDataCacheFiles[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispose removes only its own observer, and a second Dispose does nothing because
		/// HashSet.Remove just returns false.
		/// </summary>
		private class Unsubscriber : IDisposable
		{
			private HashSet<IPropertyObserver<GameContextMessage>> _observers;

			private IPropertyObserver<GameContextMessage> _observer;

			public Unsubscriber(HashSet<IPropertyObserver<GameContextMessage>> observers, IPropertyObserver<GameContextMessage> observer)
			{
				_observers = observers;
				_observer = observer;
			}

			public void Dispose()
			{
				_observers.Remove(_observer);
			}
		}

		/// <summary>
		/// The single live context, which updates either replace or merge into.
		/// </summary>
		[SerializeField]
		private GameContextMessage _gameContext;
		private ProtobufCache<GameContextMessage> _gameContextCache;
		private OfflineCacheWriter _offlineCacheWriter;
		private HashSet<IPropertyObserver<GameContextMessage>> _observers = new HashSet<IPropertyObserver<GameContextMessage>>();
		/// <summary>
		/// Keyed by PropertyName, and also used as the lock shared with the writer thread.
		/// </summary>
		private Dictionary<string, GameContextCacheComponent> _cacheComponents = new Dictionary<string, GameContextCacheComponent>();

		/// <summary>
		/// Starts with an empty delegate, so it can be invoked without a null check, and, being
		/// static, it is shared by every instance.
		/// </summary>
		public static event GameContextUpdatedCallback OnGameContextUpdated = delegate
		{
		};

		public static bool HasOfflineCache
		{
			get;
			private set;
		}

		public void Init()
		{
			string cachePath = Application.persistentDataPath + "/gameContext.pb";
			_gameContextCache = new ProtobufCache<GameContextMessage>(cachePath);
			_offlineCacheWriter = new OfflineCacheWriter(this);
			StormAPI.OnAPIRequestSuccess += HandleAPIRequestSuccess;
			StormAPI.OnAPIRequestError += HandleAPIRequestError;
		}

		/// <summary>
		/// Saves synchronously so the final state reaches disk before teardown, then completes
		/// observers before detaching from the API events.
		/// </summary>
		private void OnDestroy()
		{
			if (_offlineCacheWriter != null)
			{
				_offlineCacheWriter.SaveToOfflineCacheSyncronized();
			}
			ClearObservers();
			StormAPI.OnAPIRequestSuccess -= HandleAPIRequestSuccess;
			StormAPI.OnAPIRequestError -= HandleAPIRequestError;
		}

		/// <summary>
		/// Re-sends the current values so observers created in the new scene receive them.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			if (_gameContext != null)
			{
				NotifyObservers();
			}
		}

		private void HandleAPIRequestSuccess(IAPIRequest request, ResponseMessage responseMessage)
		{
			UpdateGameContext(responseMessage);
		}

		private void HandleAPIRequestError(IAPIRequest request, ResponseMessage responseMessage)
		{
			// On a connection error, the main context file and the user-data component files are
			// deleted before the response is processed.
			if (responseMessage.IsConnectionError)
			{
				ClearFullCache(true);
			}
			UpdateGameContext(responseMessage);
		}

		private void UpdateGameContext(ResponseMessage responseMessage, bool wasBootstrapped = false)
		{
			// Holding the lock for the whole update means a background save never sees a
			// half-merged state.
			lock (_cacheComponents)
			{
				UpdateGameContext(responseMessage.gameContext, responseMessage.patchGameContext, responseMessage.modelKeys, responseMessage.modelValues, responseMessage.patchedModelKeys, responseMessage.patchedModelValues, responseMessage.callResult.clearLocalData, responseMessage.startTime, responseMessage.endTime, wasBootstrapped);
			}
		}

		private void UpdateGameContext(byte[] gameContext, byte[] patchGameContext, string[] modelKeys, byte[][] modelValues, string[] patchedModelKeys, byte[][] patchedModelValues, bool clearLocalData, float startTime, float endTime, bool wasBootstrapped)
		{
			// A response with neither a full nor a patch context is ignored entirely, including
			// any models and patches it carries.
			if (gameContext == null && patchGameContext == null)
			{
				Debug.LogWarning("Invalid GC Update issued");
				return;
			}
			if (_gameContext != null)
			{
				// Clears the previous update's properties so NotifyObservers reports only what
				// this update sets.
				_gameContext.ClearDeserializedProperties();
			}
			// Stays 1 when the context is replaced, because only the merge branch records the real
			// pre-merge value.
			uint changeEventVersionBeforeMerge = 1u;
			if (gameContext != null)
			{
				// The context is replaced outright when the server asks to clear local data or
				// when nothing has been loaded yet.
				if (clearLocalData || _gameContext == null)
				{
					string sDVOfLastSession = null;
					if (_gameContext != null)
					{
						sDVOfLastSession = _gameContext.SystemDataVersion;
					}
					_gameContext = ProtobufMessage.Deserialize<GameContextMessage>(gameContext);
					// Keeps the previous system data version when the new context lacks one, so
					// the cache paths still resolve.
					if (_gameContext.SystemDataVersion == null && sDVOfLastSession != null)
					{
						GameContextMessage fragment = new GameContextMessage
						{
							SystemDataVersion = sDVOfLastSession
						};
						_gameContext.TryPatch(fragment);
					}
				}
				else
				{
					changeEventVersionBeforeMerge = _gameContext.ChangeEventVersion;
					_gameContext.Deserialize(gameContext);
				}
			}
			if (_gameContext == null)
			{
				Debug.LogWarning("Invalid GameContext passed to UpdateGameContext");
			}
			else
			{
				Dictionary<string, ProtobufMessage> modelMessages = DeserializeProtobufMessages(modelKeys, modelValues);
				bool shouldUpdateServerVersion = true;
				// With async login, and only for non-bootstrapped updates, server user data is
				// written only when the response contains UserInfo.
				if (!wasBootstrapped && global::Singleton<LoginController>.Instance.UseAsyncLogin)
				{
					if (modelMessages.ContainsKey("UserInfo"))
					{
						// If the merge lowered the version, for example from 7 to 5, 7 is restored
						// and server user data is not written. The save this triggers waits on the
						// lock until the update finishes.
						if (!clearLocalData && changeEventVersionBeforeMerge > _gameContext.ChangeEventVersion)
						{
							UpdateChangeEventVersion(changeEventVersionBeforeMerge);
							shouldUpdateServerVersion = false;
						}
						if (global::Singleton<UserInfo>.Instance.WasBootstrapped)
						{
							PatchBootstrappedUserInfoFromServerData(modelMessages["UserInfo"] as IUserInfoMessage);
						}
					}
					else
					{
						shouldUpdateServerVersion = false;
					}
				}
				WriteNewGameData(modelMessages, shouldUpdateServerVersion);
				_gameContext.TryPatch(ProtobufMessage.Deserialize<GameContextMessage>(patchGameContext));
				// Patches apply only to registered keys whose component already holds a
				// ProtobufMessage, and values are indexed by the keys' count.
				if (patchedModelKeys != null && patchedModelValues != null)
				{
					for (int i = 0; i < patchedModelKeys.Length; i++)
					{
						if (!_cacheComponents.ContainsKey(patchedModelKeys[i]))
						{
							continue;
						}
						GameContextCacheComponent gameContextCacheComponent = _cacheComponents[patchedModelKeys[i]];
						if (gameContextCacheComponent.ModelMessage != null && gameContextCacheComponent.ModelMessage is ProtobufMessage)
						{
							SelfDescribingProtobufMessage selfDescribingProtobufMessage = ProtobufMessage.Deserialize<SelfDescribingProtobufMessage>(patchedModelValues[i]);
							if (selfDescribingProtobufMessage != null)
							{
								((ProtobufMessage)gameContextCacheComponent.ModelMessage).TryPatch((ProtobufMessage)selfDescribingProtobufMessage.GetContainedMessage());
							}
							else
							{
								Debug.LogWarning("Couldn't deserialize message for key " + patchedModelKeys[i]);
							}
						}
						else
						{
							Debug.LogWarning("Tried to patch an empty model for key " + patchedModelKeys[i]);
						}
					}
				}
				NotifyObservers();
				// Bootstrapped data is not saved; saving resumes with the next server update.
				if (!wasBootstrapped)
				{
					SaveToOfflineCache();
				}
				if (modelMessages.ContainsKey("UserInfo"))
				{
					IUserInfoMessage userInfoMessage = (IUserInfoMessage)modelMessages["UserInfo"];
					// Skew is server time minus the midpoint of the request. For example, start
					// 10, end 14 and server time 112 give 112 − 12 = 100.
					if (startTime > 0f && endTime > 0f)
					{
						TimeUtils.timeSkew = userInfoMessage.UserInfo.serverTime - (startTime + endTime) / 2f;
					}
				}
			}
		}

		/// <summary>
		/// Only id and mobId are taken from the server; every other field of the locally
		/// bootstrapped UserInfo is kept.
		/// </summary>
		private void PatchBootstrappedUserInfoFromServerData(IUserInfoMessage receivedUserInfo)
		{
			if (receivedUserInfo != null && _cacheComponents.ContainsKey("UserInfo"))
			{
				IUserInfoMessage userInfoMessage = _cacheComponents["UserInfo"].ModelMessage as IUserInfoMessage;
				if (userInfoMessage != null)
				{
					UserInfoMessage userInfo = userInfoMessage.UserInfo;
					userInfo.id = receivedUserInfo.UserInfo.id;
					userInfo.mobId = receivedUserInfo.UserInfo.mobId;
					userInfoMessage.UserInfo.TryPatch(userInfo);
					_cacheComponents["UserInfo"].ModelMessage = (ProtobufMessage)userInfoMessage;
				}
			}
		}

		/// <summary>
		/// Pairs keys with values by index, so values must be at least as long as keys. Entries
		/// that fail to deserialize or don't contain a ProtobufMessage are dropped, and a repeated
		/// key keeps its last value.
		/// </summary>
		private Dictionary<string, ProtobufMessage> DeserializeProtobufMessages(string[] modelKeys, byte[][] modelValues)
		{
			Dictionary<string, ProtobufMessage> dictionary = new Dictionary<string, ProtobufMessage>();
			if (modelKeys != null && modelValues != null)
			{
				for (int i = 0; i < modelKeys.Length; i++)
				{
					SelfDescribingProtobufMessage selfDescribingProtobufMessage = ProtobufMessage.Deserialize<SelfDescribingProtobufMessage>(modelValues[i]);
					if (selfDescribingProtobufMessage != null)
					{
						ProtobufMessage protobufMessage = selfDescribingProtobufMessage.GetContainedMessage() as ProtobufMessage;
						if (protobufMessage != null)
						{
							dictionary[modelKeys[i]] = protobufMessage;
						}
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Also records each value in DeserializedProperties so NotifyObservers reports it.
		/// Unregistered keys are ignored, and user-data components are left alone when the flag is
		/// false.
		/// </summary>
		private void WriteNewGameData(Dictionary<string, ProtobufMessage> incomingData, bool shouldUseServerUserData)
		{
			foreach (KeyValuePair<string, ProtobufMessage> incomingDatum in incomingData)
			{
				string key = incomingDatum.Key;
				ProtobufMessage value = incomingDatum.Value;
				if (!_cacheComponents.ContainsKey(key))
				{
					continue;
				}
				GameContextCacheComponent gameContextCacheComponent = _cacheComponents[key];
				if (!shouldUseServerUserData && gameContextCacheComponent.IsUserData())
				{
					continue;
				}
				gameContextCacheComponent.ModelMessage = value;
				_gameContext.DeserializedProperties[key] = value;
			}
		}

		public IDisposable Subscribe(IPropertyObserver<GameContextMessage> observer)
		{
			// The set makes re-subscribing the same observer a no-op, and the returned handle
			// removes it.
			_observers.Add(observer);
			return new Unsubscriber(_observers, observer);
		}

		private void NotifyObservers()
		{
			if (_gameContext == null)
			{
				Debug.LogWarning("Tried to notify observers of empty GameContext");
				return;
			}
			if (_observers == null)
			{
				return;
			}
			if (_gameContext.DeserializedProperties == null)
			{
				return;
			}
			// An observer is called only if its property was set by this update, while the static
			// event always receives the whole dictionary.
			foreach (IPropertyObserver<GameContextMessage> observer in _observers)
			{
				string observedProperty = observer.GetObservedProperty();
				if (_gameContext.DeserializedProperties.ContainsKey(observedProperty))
				{
					observer.OnNext(_gameContext, GetPropertyValue(observedProperty));
				}
			}
			OnGameContextUpdated(_gameContext.DeserializedProperties);
		}

		private void ClearObservers()
		{
			// Copies the set first so observers that dispose their subscription inside OnCompleted
			// don't change it during enumeration.
			IPropertyObserver<GameContextMessage>[] observers = new IPropertyObserver<GameContextMessage>[_observers.Count];
			_observers.CopyTo(observers);
			foreach (IPropertyObserver<GameContextMessage> propertyObserver in observers)
			{
				if (propertyObserver != null)
				{
					propertyObserver.OnCompleted();
				}
			}
			_observers.Clear();
		}

		private object GetPropertyValue(string propertyName)
		{
			if (_gameContext == null)
			{
				Debug.LogWarning("Attempting to get property value from null GameContext. Property name: " + propertyName, this);
				return null;
			}
			// Checks a public property of the context by name first, then a registered component's
			// model; anything else returns null with a warning.
			PropertyInfo property = _gameContext.GetType().GetProperty(propertyName);
			if (property == null)
			{
				if (_cacheComponents.ContainsKey(propertyName))
				{
					return _cacheComponents[propertyName].ModelMessage;
				}
				Debug.LogWarning("Invalid Property Name " + propertyName + " for observable.", this);
				return null;
			}
			return property.GetValue(_gameContext, null);
		}

		public void RegisterCacheLoader(GameContextCacheComponent cacheLoader)
		{
			lock (_cacheComponents)
			{
				// A later registration with the same PropertyName replaces the earlier one. The
				// lock guards against the writer thread enumerating the components.
				_cacheComponents[cacheLoader.PropertyName] = cacheLoader;
			}
		}

		public bool TryLoadFromCache()
		{
			// Returns true only when the main context and every non-optional component load, or
			// when bootstrapping succeeds. A missing non-optional component clears the flag but
			// loading continues, unless it is versioned system data, which stops the loop and
			// marks the cache unusable.
			HasOfflineCache = true;
			bool cacheUnusable = false;
			try
			{
				_gameContext = _gameContextCache.ReadFromCache();
			}
			catch (ProtobufCacheException ex)
			{
				Debug.LogWarning(ex.ToString() + "\n" + ex.StackTrace);
				HasOfflineCache = false;
				cacheUnusable = true;
			}
			if (HasOfflineCache)
			{
				ProtobufCache<SelfDescribingProtobufMessage> protobufCache = null;
				foreach (GameContextCacheComponent cacheComponent in _cacheComponents.Values)
				{
					if (cacheComponent.ShouldNotCache())
					{
						continue;
					}
					try
					{
						protobufCache = new ProtobufCache<SelfDescribingProtobufMessage>(cacheComponent.GetCachePathWithSDV(_gameContext.SystemDataVersion));
						if (!protobufCache.CacheExists())
						{
							if (cacheComponent.Optional)
							{
								continue;
							}
							HasOfflineCache = false;
							if (cacheComponent.IsVersionedSystemData())
							{
								cacheUnusable = true;
								break;
							}
							continue;
						}
						SelfDescribingProtobufMessage selfDescribingProtobufMessage = protobufCache.ReadFromCache();
						ISerializableByteArray containedMessage = selfDescribingProtobufMessage.GetContainedMessage();
						if (containedMessage != null)
						{
							cacheComponent.ModelMessage = containedMessage;
							_gameContext.DeserializedProperties[cacheComponent.PropertyName] = containedMessage;
						}
					}
					catch (ProtobufCacheException ex)
					{
						Debug.LogWarning(ex.ToString() + "\n" + ex.StackTrace);
						HasOfflineCache = false;
						if (cacheComponent.IsVersionedSystemData())
						{
							cacheUnusable = true;
							break;
						}
					}
				}
			}
			// Bootstrapping is tried only after versioned data or the main file failed. The else
			// branch's condition always holds once reached, so observers are notified whenever no
			// bootstrap was attempted.
			if (cacheUnusable && !HasOfflineCache)
			{
				if (TryToBootstrap())
				{
					cacheUnusable = false;
					HasOfflineCache = true;
				}
			}
			else if (HasOfflineCache || !cacheUnusable)
			{
				NotifyObservers();
			}
			// Reached only when bootstrapping failed, because a successful bootstrap clears
			// cacheUnusable.
			if (cacheUnusable && _gameContext != null)
			{
				_gameContext.DeserializedProperties["SystemDataVersion"] = string.Empty;
			}
			return HasOfflineCache;
		}

		/// <summary>
		/// Feeds a bundled response through the normal update path with wasBootstrapped set, which
		/// skips the async-login handling and the offline save. Returns false only when the
		/// resource is missing.
		/// </summary>
		public bool TryToBootstrap()
		{
			string path = "android_gamedata_bootstrap";
			TextAsset textAsset = Resources.Load(path) as TextAsset;
			if (textAsset == null)
			{
				return false;
			}
			ResponseMessage responseMessage = new ResponseMessage();
			responseMessage.Deserialize(textAsset.bytes);
			UpdateGameContext(responseMessage, true);
			return true;
		}

		public void SaveToOfflineCache()
		{
			_offlineCacheWriter.SaveToOfflineCacheAsyncronized();
		}

		public void DebugClearCache()
		{
			ClearFullCache();
		}

		public void DebugSyncCache()
		{
			global::Singleton<StormAPI>.Instance.PerformRequest<LoginMessage>();
		}

		/// <summary>
		/// The main file is always deleted. Component files are deleted only when a context exists,
		/// because their paths need its version, and in-memory data is left untouched.
		/// </summary>
		public void ClearFullCache(bool userDataOnly = false)
		{
			_gameContextCache.DeleteCache();
			if (_gameContext == null)
			{
				return;
			}
			foreach (GameContextCacheComponent cacheComponent in _cacheComponents.Values)
			{
				if (userDataOnly && !cacheComponent.IsUserData())
				{
					continue;
				}
				ProtobufCache<SelfDescribingProtobufMessage> protobufCache = new ProtobufCache<SelfDescribingProtobufMessage>(cacheComponent.GetCachePathWithSDV(_gameContext.SystemDataVersion));
				if (protobufCache.CacheExists())
				{
					protobufCache.DeleteCache();
				}
			}
		}

		/// <summary>
		/// Only ever raises the version: with a current value of 5, a new value of 3 does nothing,
		/// while 8 is patched in and saved in the background. A context must already be loaded.
		/// </summary>
		public void UpdateChangeEventVersion(uint newChangeEventVersion)
		{
			if (newChangeEventVersion <= _gameContext.ChangeEventVersion)
			{
				return;
			}
			GameContextMessage fragment = new GameContextMessage
			{
				ChangeEventVersion = newChangeEventVersion
			};
			_gameContext.TryPatch(fragment);
			SaveToOfflineCache();
		}
	}
}
