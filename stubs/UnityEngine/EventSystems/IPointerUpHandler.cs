// Unity engine stand-in: IPointerUpHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as the pointer that was pressed on the object is released.
	/// </summary>
	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
