// Unity engine stand-in: Touch, one finger on the screen in a frame.
namespace UnityEngine
{
	/// <summary>A finger on the screen: where it is (pixels from the bottom left), how far it moved since the last frame, and its phase.</summary>
	public struct Touch
	{
		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }
	}
}
