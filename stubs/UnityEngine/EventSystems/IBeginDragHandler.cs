// Unity engine stand-in: IBeginDragHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as the pointer that was pressed on the object starts to drag.
	/// </summary>
	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
