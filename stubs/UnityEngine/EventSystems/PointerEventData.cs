// Unity engine stand-in: PointerEventData.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The data of a pointer (touch) event. Whoever sends the event (the Player's tap commands)
	/// sets the screen position, the camera that saw the press and whether the pointer is dragging.
	/// </summary>
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public Camera pressEventCamera { get; set; }

		public bool dragging { get; set; }
	}
}
