// Unity engine stand-in: AssetBundleRequest, an asset loaded from a bundle (the stand-in loads it at once).
namespace UnityEngine
{
	/// <summary>A load from an asset bundle; done as soon as it is made.</summary>
	public class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			isDone = true;
		}

		public Object asset { get; private set; }
	}
}
