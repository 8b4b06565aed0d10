/*
 * Loads assets synchronously from Resources and caches each by name with its last access time, so
 * every load returns a finished request. UnloadIfNecessary evicts entries idle longer than
 * AssetManager's unload time, while the loader itself is never reported as unloaded.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Core
{
    public class ResourcesLoader : IAssetLoader
    {
        private class ResourcesLoaderAsset
        {
            public float lastAccessTime;
            public Object asset;

            public ResourcesLoaderAsset(Object _asset)
            {
                asset = _asset;
                // A new entry starts at the current time, so it survives the next eviction pass.
                lastAccessTime = Time.time;
            }
        }

        Dictionary<string, ResourcesLoaderAsset> _cachedAssets = new Dictionary<string, ResourcesLoaderAsset>();

        public ResourcesLoader(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }


        public AssetLoadRequest LoadAsset(string assetName)
        {
            ResourcesLoaderAsset asset;
            _cachedAssets.TryGetValue(assetName, out asset);
            // Only the wrapper is checked, so a null from a missing resource is cached as well and
            // not reloaded until it is evicted.
            if (asset == null)
            {
                asset = new ResourcesLoaderAsset(Resources.Load(assetName));
                _cachedAssets.Update(assetName, asset);
            }
            else
            {
                asset.lastAccessTime = Time.time;
            }
            return new ResourcesLoadRequest(asset.asset);
        }

        public IEnumerator PreloadAssets()
        {
            // Callers get null rather than an empty sequence, so there is nothing to preload.
            return null;
        }

        public bool UnloadIfNecessary()
        {
            float largestPermissableLastAccessTime = Time.time - AssetManager.Instance.assetCacheUnloadTime;

            // The keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            var assetsToRemove = new List<string>(_cachedAssets.Keys);
            foreach (var asset in assetsToRemove)
            {
                if (_cachedAssets[asset].lastAccessTime < largestPermissableLastAccessTime)
                    _cachedAssets.Remove(asset);
            }

            // Always false: only cache entries are dropped, never the loader itself.
            return false;
        }

        public void Unload()
        {

        }
    }
}
