using System.Collections;

namespace Belsavel.Core
{
	/// <summary>
	/// A named source of assets (the Resources folder or one asset bundle) that AssetManager loads
	/// from, preloads in a coroutine, and unloads when it has gone unused.
	/// </summary>
	public interface IAssetLoader
	{
		string Name { get; }

		AssetLoadRequest LoadAsset(string assetName);

		IEnumerator PreloadAssets();

		// Unloads what has gone unused; true when the whole loader was unloaded and must be dropped.
		bool UnloadIfNecessary();

		void Unload();
	}
}
