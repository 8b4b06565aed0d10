/*
 * Base for singleton components that each hold one piece of game context data of type T,
 * identified by propertyName. InitGameContextModel has to run before data can arrive: it hooks an
 * observer with the same property name to the controller and registers a cache component
 * configured with that name, the cache type and the optional flag. IsAvailable only reports
 * whether Data is set.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
	public class GameContextModel<T, S> : Singleton<S>, IGameContextModel where S : MonoBehaviour
	{
		[MultiplePropertyDrawer(new string[] { "DefaultGameObjectName", "DisableInspectorOnPlay" })]
		public string propertyName;
		public bool optional;
		
		[SerializeField]
		T _data;
		public CacheDataType cacheType = CacheDataType.System;

		protected T Data {
			get { return _data; }
			private set { _data = value; }
		}
		
		GameContextObserver _observer;
		GameContextController _gameContextController;
		
		public void InitGameContextModel (GameContextController gcController) {
			_gameContextController = gcController;
			
			_observer = gameObject.GetOrAddComponent <GameContextObserver>();
			_observer.propertyName = propertyName;
			_observer.provider = _gameContextController;
			_observer.Subscribe();
			
			GameContextCacheComponent cacheComponent = gameObject.GetOrAddComponent <GameContextCacheComponent>();
			cacheComponent.CacheDataType = cacheType;
			cacheComponent.Optional = optional;
			cacheComponent.Init (propertyName);
			gcController.RegisterCacheLoader (cacheComponent);
		}

		public virtual bool IsAvailable () {
			return (Data != null);
		}

		void GameContextUpdated(GameContextObserver.GameContextUpdatedArgs args)
		{
			if (args.key == propertyName) {
				try {
					Data = (T)args.value;
				} catch (System.InvalidCastException) {
					// A value of the wrong type is logged and the cast exception is rethrown, so
					// the mismatch is not swallowed.
					Debug.Log("Failed to cast type " + args.value.GetType() + " to type: " + typeof(T));
					throw;
				}
			}
		}
	}
}
