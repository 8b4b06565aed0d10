/*
 * Keeps deactivated GameObjects in lists keyed by prefab name, parented under this object, and
 * hands them back before falling back to loading the prefab. AddObject parks an object by
 * reparenting and deactivating it, unless that name's list already holds limit entries.
 * InstantiateObject takes the first non-null entry, moves it under the given parent at its local
 * origin, reactivates it and runs postLoadAction. When no usable entry remains, PrefabLoader
 * instantiates the prefab instead, and postLoadAction receives that object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
    public class ObjectPool : Singleton<ObjectPool>
    {
        private Dictionary<string, List<GameObject>> _objects = new Dictionary<string, List<GameObject>>();

        public void InstantiateObject(GameObject parent, string prefabName, Action<GameObject> postLoadAction)
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                return;
            }

            List<GameObject> gameObjectPool = ObjectsForPrefab(prefabName);
            GameObject obj = null;
            // Null entries, such as pooled objects destroyed elsewhere, are removed and skipped; a
            // list [null, A] hands out A and is left empty.
            while (gameObjectPool != null && gameObjectPool.Count > 0)
            {
                obj = gameObjectPool.GetFirst();
                gameObjectPool.RemoveAt(0);

                if (obj != null)
                {
                    break;
                }
            }

            if (obj != null)
            {
				// Passing false keeps the object's local transform values under the new parent,
				// and the next line puts it at the parent's origin.
				obj.transform.SetParent(parent.transform, false);
	            obj.transform.localPosition = Vector3.zero;
                obj.SetActive(true);
                
				if (postLoadAction != null)
				{
					postLoadAction(obj);
				}
                
                // Particle systems marked playOnAwake are started explicitly after the callback
                // has run.
                ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
                foreach(ParticleSystem particleSystem in particleSystems)
                {
                    if (particleSystem.playOnAwake)
                    {
                        particleSystem.Play();
                    }
                }
                
                
            }
            else
            {
                PrefabLoader.InstantiateOnObject(parent, prefabName, delegate(GameObject loadedObject) {
                    if (postLoadAction != null)
                    {
                        postLoadAction(loadedObject);
                    }
                });
            }
        }
        
        /// <summary>
        /// Adds an object to the pool for a given prefab
        /// The added object is directly deactivated
        /// </summary>
        public bool AddObject(GameObject gameObject, string prefabName, int limit)
        {
            if (gameObject == null || string.IsNullOrEmpty(prefabName))
            {
                return false;
            }
            List<GameObject> gameObjectPool = ObjectsForPrefab(prefabName);
			// With limit 0 nothing is ever pooled; a rejected object stays active and stays with
			// the caller.
			if (gameObjectPool != null && gameObjectPool.Count >= limit)
			{
				return false;
			}
            
            gameObject.transform.parent = transform;
            gameObject.SetActive(false);
            gameObjectPool.Add(gameObject);
            return true;
        }
        
        /// <summary>
        /// Returns the pool of objects for a given prefab.
        /// Creates it if it does not exist already.
        /// </summary>
        private List<GameObject> ObjectsForPrefab(string prefabName)
        {
            if (string.IsNullOrEmpty(prefabName))
            {
                return null;
            }
            
            List<GameObject> gameObjectPool = _objects.GetValueOrDefault(prefabName);
            
            if (gameObjectPool == null)
            {
                gameObjectPool = new List<GameObject>();
                _objects.Add(prefabName, gameObjectPool);
            }
            return gameObjectPool;
        }
    }
}
