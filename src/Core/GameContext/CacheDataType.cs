using System;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Marked Serializable so Unity can serialize fields of this enum type.
	/// </summary>
	[Serializable]
	public enum CacheDataType
	{
		SDV,		// System Data Version
		System,
		User,
		None
	}
}
