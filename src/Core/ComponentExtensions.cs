using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// The GameObjectExtensions look-ups, called on a component for its own GameObject.
	/// </summary>
	public static class ComponentExtensions
	{
		public static T GetOrAddComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.GetOrAddComponent<T>();
		}

		public static T GetRequiredComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.GetRequiredComponent<T>();
		}
	}
}
