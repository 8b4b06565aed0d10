using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Component look-ups on a GameObject, and clearing objects out of the scene.
	/// </summary>
	public static class GameObjectExtensions
	{
		/// <summary>
		/// The first T on the object, added when there is none.
		/// </summary>
		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				component = gameObject.AddComponent<T>();
			}
			return component;
		}

		/// <summary>
		/// The first T on the object. Its absence is a set-up fault (a missing prefab component), so
		/// it throws InvalidOperationException naming the type and object rather than returning
		/// null.
		/// </summary>
		public static T GetRequiredComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				throw new System.InvalidOperationException("There is no '" + typeof(T).Name + "' attached to the \"" + gameObject.name + "\" game object.");
			}
			return component;
		}

		public static bool HasComponent<T>(this GameObject gameObject) where T : Component
		{
			return gameObject.GetComponent<T>() != null;
		}

		/// <summary>
		/// Destroys the first T on the object, if any. As with Destroy, it goes at the end of the
		/// frame.
		/// </summary>
		public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component != null)
			{
				Object.Destroy(component);
			}
		}

		/// <summary>
		/// Destroys every child object (at the end of the frame); the object itself stays.
		/// </summary>
		public static void DestroyAllChildren(this GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform)
			{
				Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Every T on the object's direct children, in child order; the object itself and deeper
		/// descendants are not searched.
		/// </summary>
		public static T[] GetComponentsInImmediateChildren<T>(this GameObject gameObject) where T : Component
		{
			var found = new List<T>();
			foreach (Transform child in gameObject.transform)
			{
				found.AddRange(child.GetComponents<T>());
			}
			return found.ToArray();
		}

		/// <summary>
		/// Destroys every active root object, those kept across scene loads included, so that a
		/// scene loaded next starts from nothing.
		/// </summary>
		public static void DestroyAllObjectsInScene()
		{
			foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
			{
				if (gameObject.transform.parent == null)
				{
					Object.Destroy(gameObject);
				}
			}
		}
	}
}
