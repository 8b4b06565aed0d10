using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Moves its object between its own place among its siblings and the top of them, following a
	/// stack kept in step with another stack (the HUD states): entry 0 is the place the object had
	/// when the first entry above it was pushed, and every entry above it means "on top". Pushing
	/// and removing only record; RefreshInHierarchy moves the object to where the top entry says.
	/// </summary>
	public class ViewReparentStackBehaviour : MonoBehaviour
	{
		private struct ParentData
		{
			public Transform Parent;
			/// <summary>
			/// -1: the last sibling.
			/// </summary>
			public int SiblingIndex;
		}

		private readonly List<ParentData> _parentDataStack = new List<ParentData>();

		public void PushParentData()
		{
			if (_parentDataStack.Count == 0)
			{
				_parentDataStack.Add(new ParentData { Parent = transform.parent, SiblingIndex = transform.GetSiblingIndex() });
			}

			_parentDataStack.Add(new ParentData { Parent = _parentDataStack[0].Parent, SiblingIndex = -1 });
		}

		/// <summary>
		/// Removes the entry at the index (counted from the bottom, as the followed stack counts);
		/// the bottom entry and indexes out of range are left alone.
		/// </summary>
		public void RemoveParentData(int index)
		{
			if (index > 0 && index < _parentDataStack.Count)
			{
				_parentDataStack.RemoveAt(index);
			}
		}

		/// <summary>
		/// Once back at the bottom entry, the object returns to its place and the stack is emptied,
		/// so the next push records the place it has then.
		/// </summary>
		public void RefreshInHierarchy()
		{
			if (_parentDataStack.Count == 0)
			{
				return;
			}

			var parentData = _parentDataStack[_parentDataStack.Count - 1];
			if (transform.parent != parentData.Parent)
			{
				transform.SetParent(parentData.Parent, false);
			}

			if (parentData.SiblingIndex < 0)
			{
				transform.SetAsLastSibling();
			}
			else
			{
				int lastIndex = parentData.Parent != null ? parentData.Parent.childCount - 1 : 0;
				transform.SetSiblingIndex(Mathf.Min(parentData.SiblingIndex, lastIndex));
			}

			if (_parentDataStack.Count == 1)
			{
				_parentDataStack.Clear();
			}
		}
	}
}
