// Unity engine stand-in: RangeAttribute.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Inspector-only marker (draw the number as a slider between min and max); the limits are not
	/// kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
