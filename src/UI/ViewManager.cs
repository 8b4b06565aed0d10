using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// Manages views as its direct children. Sibling order is the stacking order, and the last
	/// child is drawn on top.
	/// </summary>
	public class ViewManager : MonoBehaviour
	{
		public static ViewManager GetParentViewManager(Transform childTransform)
		{
			// Searches this object and then its parents, so the nearest manager wins. Null is
			// returned after a warning.
			var viewManager = childTransform.GetComponentInParent<ViewManager>();
			if (viewManager == null)
			{
				Debug.LogWarning("No View Manager attached to parent.");
			}

			return viewManager;
		}

		public void ManageView(GameObject viewInstance)
		{
			ManageView(viewInstance, viewInstance.name);
		}

		/// <summary>
		/// A managed view starts inactive, and AttachView must be called to show it. It is renamed
		/// first because lookups by name use the object name.
		/// </summary>
		public void ManageView(GameObject viewInstance, string instanceName)
		{
			viewInstance.name = instanceName;
			viewInstance.SetActive(false);

			// SetParent with false keeps local layout values. A view that is already a child is
			// just moved to the top.
			if (viewInstance.transform.parent != this.transform) 
			{
				viewInstance.transform.SetParent(this.transform, false);
			}
			else
			{
				viewInstance.transform.SetAsLastSibling();
			}
		}
			
		public void AttachView(string instanceName)
		{
			GameObject viewObjectInstance = GetChildInstance(instanceName);
			AttachView(viewObjectInstance);
		}

		public void AttachView(GameObject viewObjectInstance)
		{
			if (viewObjectInstance != null)
			{
				// Cancels a detach still pending from this frame. Without this, the view would
				// turn itself off after being shown again.
				var delayedDeactivateComponent = viewObjectInstance.GetComponent<DelayedDeactivate>();
				if(delayedDeactivateComponent)
				{
					delayedDeactivateComponent.Remove();
				}

				viewObjectInstance.SetActive(true);
			}
		}

		public void DetachView(string instanceName)
		{
			GameObject viewObjectInstance = GetChildInstance(instanceName);
			DetachView(viewObjectInstance);
		}

		public void DetachView(GameObject viewObjectInstance)
		{
			// Detaching is delayed to the end of the frame. Calling it twice adds two components.
			if (viewObjectInstance != null)
			{
				viewObjectInstance.AddComponent<DelayedDeactivate>();
			}
		}

		public void UnmanageView(string instanceName)
		{
			GameObject viewObjectInstance = GetChildInstance(instanceName);
			UnmanageView(viewObjectInstance);
		}

		public void UnmanageView(GameObject viewObjectInstance)
		{
			if (viewObjectInstance != null)
			{
				// Unparenting removes the view from name lookups and sibling ordering, but does
				// not deactivate or destroy it.
				viewObjectInstance.transform.SetParent(null, false);
			}
		}


		#region Input
		// Move the named view to above another named view's position in the view tree.
		public void MoveAboveView(string topViewInstanceName, GameObject referenceView)
		{
			GameObject topView = GetChildInstance(topViewInstanceName);
			MoveAboveView(topView, referenceView);
		}

		// Move the named view to below another named view's position in the view tree.
		public void MoveBelowView(string bottomViewInstanceName, GameObject referenceView)
		{
			GameObject bottomView = GetChildInstance(bottomViewInstanceName);
			MoveBelowView(bottomView, referenceView);
		}

		// Move the named view to the bottom of all views.
		public void MoveToBottom(string bottomViewInstanceName)
		{
			GameObject bottomView = GetChildInstance(bottomViewInstanceName);
			MoveToBottom(bottomView);
		}

		// Move the named view to the top of all views.
		public void MoveToTop(string topViewInstanceName)
		{
			GameObject topView = GetChildInstance(topViewInstanceName);
			MoveToTop(topView);
		}

		// Move a view to above another view's position in the view tree.
		public void MoveAboveView(GameObject topView, GameObject referenceView)
		{
			// Does nothing unless both views share one parent, because sibling indices are only
			// comparable within a parent.
			if (topView != null && referenceView != null && topView.transform.parent == referenceView.transform.parent)
			{
				// The moved view goes last first, so the reference index is read without it. With
				// the reference at 2, the moved view ends at 3.
				topView.transform.SetAsLastSibling();

				var i = referenceView.transform.GetSiblingIndex();
				topView.transform.SetSiblingIndex(i + 1);
			}
		}

		// Move a view to below another view's position in the view tree.
		public void MoveBelowView(GameObject bottomView, GameObject referenceView)
		{
			if (bottomView != null && referenceView != null && bottomView.transform.parent == referenceView.transform.parent)
			{
				// The moved view goes last first, so the index read is correct. With the reference
				// at 2, the moved view takes 2 and the reference moves to 3.
				bottomView.transform.SetAsLastSibling();

				var i = referenceView.transform.GetSiblingIndex();
				bottomView.transform.SetSiblingIndex(i);
			}
		}

		// Move a view to the bottom of all views.
		public void MoveToBottom(GameObject bottomView)
		{
			// Unlike the methods above, this does not check for null or for a shared parent.
			bottomView.transform.SetAsFirstSibling();
		}

		// Move a view to the top of all views.
		public void MoveToTop(GameObject topView)
		{
			topView.transform.SetAsLastSibling();
		}
		#endregion
			
		#region Output
		public GameObject[] GetAttachedViews()
		{
			List<GameObject> views = new List<GameObject>();
			// Lists active children in sibling order, from bottom to top.
			foreach (Transform t in transform)
			{
				if (t.gameObject.activeInHierarchy)
				{
					views.Add(t.gameObject);
				}
			}
			return views.ToArray();
		}

		public T[] GetViewComponents<T>() where T : Component
		{
			// The T of each attached view that has one, in sibling order, from bottom to top.
			List<T> components = new List<T>();
			foreach (GameObject view in GetAttachedViews())
			{
				T component = view.GetComponent<T>();
				if (component != null)
				{
					components.Add(component);
				}
			}
			return components.ToArray();
		}

		public bool IsViewAttached(GameObject viewObjectInstance)
		{
			// This checks the view's own active flag, not whether it is a child of this manager.
			return viewObjectInstance.activeSelf;
		}
		#endregion

		public bool IsTopView(GameObject view)
		{
			int numChildren = transform.childCount;
			// An empty manager has no top view, so this returns false.
			if (numChildren == 0)
			{
				return false;
			}

			var topView = transform.GetChild(numChildren - 1);
			return topView.gameObject == view;
		}

		public bool IsBottomView(GameObject view)
		{
			int numChildren = transform.childCount;
			if (numChildren == 0)
			{
				return false;
			}

			var bottomView = transform.GetChild(0);
			return bottomView.gameObject == view;
		}

		void Awake()
		{
			// Registers in Awake, so other scripts can find the manager through the registry
			// before Start runs.
			ViewManagerRegistry.Register(this);
		}

		void OnDestroy()
		{
			ViewManagerRegistry.Unregister(this);
		}

		public GameObject GetChildInstance(string instanceName)
		{
			// Looks only at direct children and returns the first name match, so duplicate names
			// hide every match after the first.
			foreach (Transform t in transform)
			{
				if (t.name == instanceName)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
