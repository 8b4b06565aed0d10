using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// Pools element GameObjects by reuse identifier. A stored element is parented under the
	/// (inactive) reusable elements container and told OnStore; a reused one is taken out of the
	/// pool and told OnReuse, through the IRecyclable components on it.
	/// </summary>
	public class ElementRecycler : MonoBehaviour
	{
		private RectTransform _reusableElementsContainer;
		private readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();

		public RectTransform ReusableElementsContainer
		{
			set { _reusableElementsContainer = value; }
		}

		/// <summary>
		/// The element stored last under the identifier, or null when there is none. Elements
		/// destroyed while they were stored are skipped.
		/// </summary>
		public GameObject GetReusableElement(string reuseIdentifier)
		{
			Stack<GameObject> pool;
			if (reuseIdentifier == null || !_pools.TryGetValue(reuseIdentifier, out pool))
			{
				return null;
			}

			while (pool.Count > 0)
			{
				GameObject element = pool.Pop();
				if (element != null)
				{
					foreach (IRecyclable recyclable in element.GetComponents<IRecyclable>())
					{
						recyclable.OnReuse();
					}
					return element;
				}
			}
			return null;
		}

		public void StoreElementForReuse(GameObject element, string reuseIdentifier)
		{
			if (element == null)
			{
				return;
			}

			Stack<GameObject> pool;
			if (!_pools.TryGetValue(reuseIdentifier, out pool))
			{
				pool = new Stack<GameObject>();
				_pools.Add(reuseIdentifier, pool);
			}

			// Stored once, however often it is handed in.
			if (pool.Contains(element))
			{
				return;
			}

			foreach (IRecyclable recyclable in element.GetComponents<IRecyclable>())
			{
				recyclable.OnStore();
			}

			element.transform.SetParent(_reusableElementsContainer, false);
			pool.Push(element);
		}
	}
}
