// Unity engine stand-in: SerializeField.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Marks a non-public field as saved with the object, so Instantiate and prefab loading copy
	/// and fill it as they do public fields. Like Unity's, it may be put on other members too
	/// (the game puts one on a property), where it has no effect.
	/// </summary>
	public sealed class SerializeField : Attribute
	{
	}
}
