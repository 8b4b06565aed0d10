// Unity engine stand-in: PropertyAttribute.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of the attributes that change how a field is drawn in the inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}
}
