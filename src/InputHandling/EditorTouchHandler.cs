using UnityEngine;

namespace Belsavel.InputHandling
{
	/// <summary>
	/// Touch state from the mouse in the editor: the left button is one finger.
	/// </summary>
	public class EditorTouchHandler : ITouchHandler
	{
		public bool IsTouchDown
		{
			get { return Input.GetMouseButtonDown(0); }
		}

		public bool IsTouchUp
		{
			get { return Input.GetMouseButtonUp(0); }
		}

		public bool IsTouching
		{
			get { return Input.GetMouseButton(0); }
		}

		public int TouchCount
		{
			get { return Input.GetMouseButton(0) ? 1 : 0; }
		}

		public Vector2 TouchPosition
		{
			get { return new Vector2(Input.mousePosition.x, Input.mousePosition.y); }
		}
	}
}
