// Unity engine stand-in: IPointerDownHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as a pointer is pressed on the object.
	/// </summary>
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
