/*
 * Selection settings for deselection, multiselection and selected index, plus selecting an element
 * and setting up or cleaning up its selection object; the container is write-only.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IElementSelector
	{
		bool AllowDeselection { get; set; }
		bool AllowMultiselection { get; set; }
		int SelectedIndex { get; set; }
		RectTransform ElementsContainer { set; }
		
		void SelectElement( ISelectableElement element, bool selected );
		void SetupSelectionObject( ISelectableElement element );
		void CleanupSelectionObject( ISelectableElement element );
	}
}
