/*
 * Keeps the current selection and tells ISelectionSubscriber components when objects are selected
 * or deselected. Selecting first deselects the object returned as FirstSelectedObject, so in
 * practice there is one selection at a time. When this component is disabled, only whitelisted
 * objects can be selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.InputHandling
{
    public class SelectionManager : Singleton<SelectionManager>
    {
        [SerializeField]
        private List<GameObject> _selectedObjects;
        private HashSet<GameObject> _whitelistedObjects;

        private void Awake()
        {
			// Both collections are created here, so any list entered in the inspector is replaced
			// and neither collection can be used before Awake.
			_selectedObjects = new List<GameObject>();
			_whitelistedObjects = new HashSet<GameObject>();
        }

		public bool IsSelected(GameObject selected)
		{
			foreach(var o in _selectedObjects)
			{
				if(o == selected)
				{
					return true;
				}
			}

			return false;
		}

		private GameObject FirstSelectedObject
		{
			get { return _selectedObjects.GetFirst(); }
		}
        
        private bool CanSelectObject(GameObject selected)
        {
			// Can't select a disabled script unless it's whitelisted
			if(!enabled && !_whitelistedObjects.Contains(selected))
			{
				return false;
			}

			// Can't select an object that is already selected
			return selected != FirstSelectedObject;
        }

        public void SelectObject(GameObject selected)
        {
			// SelectObject(null) still passes this check unless FirstSelectedObject is null, and
			// PrepareSelection then deselects the current object. The null guard below adds
			// nothing, so passing null works as a deselect.
			if(CanSelectObject(selected))
			{
				PrepareSelection(selected);
				
				if(selected != null)
				{
					_selectedObjects.Add(selected);
					OnSelection(selected);
				}
			}
        }

        public void Deselect()
        {
			Deselect(FirstSelectedObject);
        }

        private void PrepareSelection(GameObject selected)
        {
            Deselect(FirstSelectedObject);
       }

		private void Deselect(GameObject deselected)
		{
			// Remove returns false when the object is not in the list, so OnDeselection only runs
			// for objects that were actually selected.
			if(_selectedObjects.Remove(deselected))
			{
				OnDeselection(deselected);
			}
		}

        private void DeselectAllObjects()
        {
			foreach(var objectToDeselect in _selectedObjects)
			{
				OnDeselection(objectToDeselect);
			}
			
			_selectedObjects.Clear();
		}

		private void OnSelection(GameObject selected)
		{
			// GetComponentsInChildren includes components on the object itself, and only
			// subscribers whose IsActive returns true are notified.
			ISelectionSubscriber[] subscribers = selected.GetComponentsInChildren<ISelectionSubscriber>();
			foreach(ISelectionSubscriber subscriber in subscribers)
			{
				if(subscriber.IsActive() == true)
				{
					subscriber.OnManagedSelection();
				}
			}
		}

		private void OnDeselection(GameObject deselected)
		{
			// Unity's equality operator treats destroyed objects as null, so a destroyed selection
			// is removed without notifying anyone.
			if(deselected != null)
			{
				ISelectionSubscriber[] subscribers = deselected.GetComponentsInChildren<ISelectionSubscriber>();
				foreach(ISelectionSubscriber subscriber in subscribers)
				{
					if(subscriber.IsActive() == true)
					{
						subscriber.OnManagedDeselection();
					}
				}
			}
		}

		public bool WhiteListGameObject(GameObject gameObject)
		{
			// Add returns false for an object already whitelisted, and Remove returns false for
			// one that was not whitelisted.
			return _whitelistedObjects.Add(gameObject);
		}

		public bool RemoveGameObjectFromWhiteList(GameObject gameObject)
		{
			return _whitelistedObjects.Remove(gameObject);
		}
    }
}
