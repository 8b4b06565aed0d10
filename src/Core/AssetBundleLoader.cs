/*
 * Serves assets from one AssetBundle, caching each loaded object by name and stamping the time of
 * the last use. LoadAsset returns a finished request from the cache or from a synchronous bundle
 * load. PreloadAssets fills the cache over several frames. UnloadIfNecessary releases the bundle
 * once it has gone unused longer than AssetManager's unload time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Core
{
    public class AssetBundleLoader : IAssetLoader
    {
        const int kMaxPreloadAssetPerFrame = 2;
        
        AssetBundle _bundle;
        float _lastAccessTime;
        //this cache is for AssetBundle assets
        Dictionary<string, Object> _cachedAssets = new Dictionary<string, Object>();

        public AssetBundleLoader(AssetBundle bundle, string name)
        {
            _bundle = bundle;
            Name = name;
            _lastAccessTime = Time.time;
        }
        
        public string Name { get; private set; }
        
        public virtual AssetLoadRequest LoadAsset(string assetName)
        {
            Object obj;
            // A cached null counts as a hit, so a name the bundle lacks is not looked up again.
            if (!_cachedAssets.TryGetValue(assetName, out obj))
            {
                obj = LoadAndCacheAsset(assetName);
            }
            
            _lastAccessTime = Time.time;
            
            return new AssetBundleLoadRequest(obj);
        }
        
        Object LoadAndCacheAsset(string assetName)
        {
            // After Unload, cached assets are still served, and new names give null without being
            // cached.
            if (_bundle == null)
            {
                return null;
            }
            
            _cachedAssets[assetName] = _bundle.LoadAsset(assetName);
            return _cachedAssets[assetName];
        }
        
        public IEnumerator PreloadAssets()
        {
            //AssetBundle.LoadAllAssets freezes for big bundle so we need another method
            string[] assetNames = _bundle.GetAllAssetNames();
            foreach (string name in assetNames)
            {
                if (!_cachedAssets.ContainsKey(name))
                {
                    //using async load did not work for AssetBundle, use sync one
                    LoadAndCacheAsset(name);
                    
                    // Yields after each newly loaded asset, so a coroutine spreads the synchronous
                    // loads one per frame. Cached names are skipped without a yield.
                    yield return name;
                }
            }
        }

        public bool UnloadIfNecessary()
        {
            // Unload if more than specified time has passed since last access.
            float largestPermissableLastAccessTime = Time.time - AssetManager.Instance.assetCacheUnloadTime;
            // Example: at Time.time 100 with an unload time of 30, a loader last used at 65 is
            // unloaded and one used at 75 is kept.
            if (_lastAccessTime < largestPermissableLastAccessTime)
            {
                Unload();
                return true;
            }
            
            return false;
        }
        
        public void Unload()
        {
            // False keeps objects already loaded from the bundle alive, so cached entries stay
            // usable.
            _bundle.Unload(false);
            _bundle = null;
        }
    }
}
