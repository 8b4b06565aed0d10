// Unity engine stand-in: DisallowMultipleComponent.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Marks a component type that an object may carry only once.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
