using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// The default element selector of a collection view. It keeps the selected indexes, gives each
	/// element set up its selection state and a selection callback, and when an element is selected
	/// or deselected applies the rules: without multiselection selecting one deselects the others
	/// in the container; without deselection a selected element cannot be turned off.
	/// </summary>
	public class ElementSelector : MonoBehaviour, IElementSelector
	{
		private readonly List<int> _selectedIndexes = new List<int>();
		private RectTransform _elementsContainer;

		public bool AllowDeselection { get; set; }
		public bool AllowMultiselection { get; set; }

		/// <summary>
		/// The first selected index, or -1 when none is. Setting it selects that index alone (a
		/// negative value clears the selection) and updates the elements in the container.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return _selectedIndexes.Count > 0 ? _selectedIndexes[0] : -1;
			}
			set
			{
				_selectedIndexes.Clear();
				if (value >= 0)
				{
					_selectedIndexes.Add(value);
				}

				foreach (var element in ContainerElements())
				{
					element.Selected = _selectedIndexes.Contains(element.Index);
				}
			}
		}

		public RectTransform ElementsContainer
		{
			set { _elementsContainer = value; }
		}

		public void SelectElement(ISelectableElement element, bool selected)
		{
			if (element == null)
			{
				return;
			}

			if (selected)
			{
				if (!AllowMultiselection)
				{
					_selectedIndexes.Clear();
					foreach (var other in ContainerElements())
					{
						if (other != element && other.Selected)
						{
							other.Selected = false;
						}
					}
				}

				if (!_selectedIndexes.Contains(element.Index))
				{
					_selectedIndexes.Add(element.Index);
				}
			}
			else if (AllowDeselection || !_selectedIndexes.Contains(element.Index))
			{
				_selectedIndexes.Remove(element.Index);
			}

			// Set even when unchanged, so an element that turned itself off without being allowed
			// to is turned back on.
			element.Selected = _selectedIndexes.Contains(element.Index);
		}

		public void SetupSelectionObject(ISelectableElement element)
		{
			if (element == null)
			{
				return;
			}

			element.Selected = _selectedIndexes.Contains(element.Index);
			element.OnElementSelected = SelectElement;
		}

		public void CleanupSelectionObject(ISelectableElement element)
		{
			if (element == null)
			{
				return;
			}

			element.OnElementSelected = null;
		}

		private IEnumerable<ISelectableElement> ContainerElements()
		{
			var elements = new List<ISelectableElement>();
			if (_elementsContainer != null)
			{
				foreach (Transform child in _elementsContainer)
				{
					var element = child.GetComponent<ISelectableElement>();
					if (element != null)
					{
						elements.Add(element);
					}
				}
			}
			return elements;
		}
	}
}
