/*
 * Builds an AssetBundleLoader for a bundle and name, exposing it only as an IAssetLoader.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public static class AssetBundleLoaderFactory
    {
        public static IAssetLoader MakeAssetBundleLoader(AssetBundle assetBundle, string name)
        {
            return new AssetBundleLoader(assetBundle, name);
        }
    }
}
