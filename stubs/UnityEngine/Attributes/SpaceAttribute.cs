// Unity engine stand-in: SpaceAttribute.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Inspector-only marker (a gap above the field); the height is not kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height)
		{
		}
	}
}
