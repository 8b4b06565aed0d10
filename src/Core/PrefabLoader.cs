/*
 * Instantiates a prefab loaded by name through AssetManager and parents the instance under this
 * object, then passes it to a callback. When loading fails it uses a fallback prefab or, failing
 * that, a cube with no collider. A name set in the Inspector is loaded on first enable, and a load
 * cut off by disabling the object restarts on the next OnEnable. The static helper adds the
 * component on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belsavel.Core
{
    public class PrefabLoader : MonoBehaviour
    {
        [SerializeField] private string _prefabName;
        [SerializeField] private GameObject _fallbackPrefab;
        [SerializeField] private bool _worldPositionStays;
        
        System.Action<GameObject> _callback;
        private bool _isLoading;
        bool _wasDisabled;

        protected virtual void Awake()
        {
            // Marks a load as pending so that the first OnEnable, which Unity runs after Awake,
            // starts it.
            if(!string.IsNullOrEmpty(_prefabName))
            {   
                _isLoading = true;
                _wasDisabled = true;
            }   
            
        }
        
        void OnEnable ()
        {
            // Restarts only when a load is pending and the object was disabled since the last
            // enable; re-enabling after a finished load does nothing.
            if(_isLoading && _wasDisabled)
                InstantiateObject();
            _wasDisabled = false;
        }
        
        void OnDisable ()
        {
            _wasDisabled = true;
        }
        
        public void InstantiateObject(string prefabName, GameObject fallbackPrefab, System.Action<GameObject> callback)
        {
            // Overwrites the stored name, fallback and callback. A coroutine already running keeps
            // the arguments it was started with.
            _prefabName = prefabName;
            _fallbackPrefab = fallbackPrefab;
            _callback = callback;
            InstantiateObject();
        }

        public void InstantiateObject(string prefabName, System.Action<GameObject> callback)
        {
            // Keeps whatever fallback prefab the component already holds, such as one set in the
            // Inspector.
            InstantiateObject(prefabName, _fallbackPrefab, callback);
        }

        public static void InstantiateOnObject(GameObject onObject, string prefabName, System.Action<GameObject> callback)
        {
            // An empty name or a missing object is ignored, and the callback never runs.
            if (string.IsNullOrEmpty(prefabName) || onObject == null)
            {
                return;
            }
               
            var prefabLoader = onObject.GetOrAddComponent<PrefabLoader>();
            prefabLoader.InstantiateObject(prefabName, callback);
        }

        void InstantiateObject()
        {   
            // When inactive nothing starts. A later OnEnable retries only if _isLoading was
            // already set.
            if (isActiveAndEnabled)
                StartCoroutine(InstantiateObjectAsync(_prefabName, _fallbackPrefab, _worldPositionStays, _callback));
        }

        private IEnumerator InstantiateObjectAsync(string prefabName, GameObject fallbackPrefab, bool worldPositionStays, System.Action<GameObject> callback)
        {
            _isLoading = true;
            var request = AssetManager.Instance.LoadAsset(prefabName + ".prefab", true);
			
            yield return StartCoroutine(request);
            
            // Cleared before instantiating, so re-enabling the object from here on does not start
            // another load.
            _isLoading = false;

            GameObject obj = null;
            if (string.IsNullOrEmpty(request.Error))
            {
                var requestObject = request.Asset<GameObject>();
                if (requestObject != null)
                {
                    obj = Instantiate(requestObject);
                }
            }

            // if we couldn't load the prefab, instatiate the fallback prefab. if that is null,
            // just create a primitive object.
            if (obj == null)
            {
                obj = InstantiateFallbackPrefab(fallbackPrefab);
            }
                
            // With worldPositionStays false, the instance keeps its own local position, rotation
            // and scale, now relative to this object.
            obj.transform.SetParent(transform, worldPositionStays);
            
            if (callback != null)
            {
                callback(obj);
            }
        }

        GameObject InstantiateFallbackPrefab(GameObject fallbackPrefab)
        {
            if (fallbackPrefab != null)
            {
                return Instantiate(fallbackPrefab);
            }
            
            var obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // The placeholder cube's default BoxCollider is removed, so it has no collision.
            obj.RemoveComponent<BoxCollider>();

            return obj;
        }
    }
}
