// Unity engine stand-in: IDragHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as the dragging pointer moves.
	/// </summary>
	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
