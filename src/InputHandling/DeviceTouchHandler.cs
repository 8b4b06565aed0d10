using UnityEngine;

namespace Belsavel.InputHandling
{
	/// <summary>
	/// Touch state from the device's touch screen; the first finger is the one followed.
	/// </summary>
	public class DeviceTouchHandler : ITouchHandler
	{
		Vector2 _lastPosition;

		public bool IsTouchDown
		{
			get { return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began; }
		}

		public bool IsTouchUp
		{
			get
			{
				if (Input.touchCount == 0)
				{
					return false;
				}
				TouchPhase phase = Input.GetTouch(0).phase;
				return phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
			}
		}

		public bool IsTouching
		{
			get
			{
				if (Input.touchCount == 0)
				{
					return false;
				}
				TouchPhase phase = Input.GetTouch(0).phase;
				return phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
			}
		}

		public int TouchCount
		{
			get { return Input.touchCount; }
		}

		/// <summary>
		/// The first finger's position; the last one known while no finger is down, so a release
		/// reports where the finger left.
		/// </summary>
		public Vector2 TouchPosition
		{
			get
			{
				if (Input.touchCount > 0)
				{
					_lastPosition = Input.GetTouch(0).position;
				}
				return _lastPosition;
			}
		}
	}
}
