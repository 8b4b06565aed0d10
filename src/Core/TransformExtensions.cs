using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Building the hierarchy under a transform.
	/// </summary>
	public static class TransformExtensions
	{
		/// <summary>
		/// Creates an empty object with the given name as the last child of the transform, at its
		/// local origin, and returns it.
		/// </summary>
		public static GameObject AddChild(this Transform transform, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(transform, false);
			return child;
		}
	}
}
