/*
 * Selectable elements carry an index, a selected flag and a settable callback receiving the
 * element and its new state.
 */
namespace Belsavel.UI
{
	public delegate void ElementSelectionCallback( ISelectableElement element, bool selected );
	
	public interface ISelectableElement : ICollectionViewElement
	{
		bool Selected { get; set; }
		ElementSelectionCallback OnElementSelected{ get; set; }
	}
}
