// Unity engine stand-in: ExecuteInEditMode.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Editor-only marker (run the script outside play mode); the stand-in has no editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
