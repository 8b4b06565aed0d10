// Unity engine stand-in: TooltipAttribute.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Inspector-only marker (help text for the field); the text is not kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
