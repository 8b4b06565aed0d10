/*
 * Always returns AssetManifestEditor, so client location entries always win.
 */
using UnityEngine;

namespace Belsavel.Core
{
public static class AssetManifestFactory
{
	public static AssetManifest MakeAssetManifest(AssetBundleManifest bundleManifest)
	{
		return new AssetManifestEditor(bundleManifest);
	}
}
}
