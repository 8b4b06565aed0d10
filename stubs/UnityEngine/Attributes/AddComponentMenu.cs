// Unity engine stand-in: AddComponentMenu.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Editor-only marker (where the component shows in the Add Component menu); the path is not
	/// kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
