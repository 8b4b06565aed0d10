using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Holds one model's current message for the game context controller, and names the offline
	/// cache file it is kept in. Versioned system data (CacheDataType.SDV) goes to
	/// "sdv{SystemDataVersion}_{PropertyName}.pb", so files of an older data version are found and
	/// deleted by the "sdv*.pb" cleanup; other data goes to "{PropertyName}.pb". Both are under
	/// Application.persistentDataPath, read at Init on the main thread because the paths are also
	/// asked for by the cache writing thread.
	/// </summary>
	public class GameContextCacheComponent : MonoBehaviour
	{
		#region Members
		private string _cacheFolder;
		#endregion

		#region Properties
		public string PropertyName { get; private set; }

		public CacheDataType CacheDataType { get; set; }

		/// <summary>
		/// A missing cache file of an optional model does not make the offline cache unusable.
		/// </summary>
		public bool Optional { get; set; }

		/// <summary>
		/// The model's current message, or null before one arrived.
		/// </summary>
		public ISerializableByteArray ModelMessage { get; set; }
		#endregion

		#region Methods
		public void Init(string propertyName)
		{
			PropertyName = propertyName;
			_cacheFolder = Application.persistentDataPath;
		}

		public bool ShouldNotCache()
		{
			return CacheDataType == CacheDataType.None;
		}

		public bool IsVersionedSystemData()
		{
			return CacheDataType == CacheDataType.SDV;
		}

		public bool IsUserData()
		{
			return CacheDataType == CacheDataType.User;
		}

		/// <summary>
		/// For example, "Items" of data version "42" is ".../sdv42_Items.pb"; "UserInfo" is
		/// ".../UserInfo.pb" whatever the version.
		/// </summary>
		public string GetCachePathWithSDV(string systemDataVersion)
		{
			if (IsVersionedSystemData())
			{
				return _cacheFolder + "/sdv" + systemDataVersion + "_" + PropertyName + ".pb";
			}
			return _cacheFolder + "/" + PropertyName + ".pb";
		}
		#endregion
	}
}
