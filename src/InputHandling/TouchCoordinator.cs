/*
 * Lets only one object among those sharing an instance hold a press at a time, with a 0.2-second
 * pause after each release. A press is allowed only when no object is held. Only the object that
 * took the press can release it.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
	public class TouchCoordinator
	{
		private const float kTouchPauseTime = 0.2f;
		private GameObject _lastTouchedObject;
		private float _lastTouchUpTime;

		public bool IsTouchDownAllowed(GameObject touchedObject)
		{
			// The answer depends only on stored state. With a release at t = 5.0, a press at 5.15
			// is refused and one at 5.21 is allowed. Because _lastTouchUpTime starts at 0, presses
			// in the first 0.2 s of play are refused too.
			return (_lastTouchedObject == null && Time.time - _lastTouchUpTime > kTouchPauseTime);
		}

		public bool IsTouchUpAllowed(GameObject touchedObject)
		{
			// A press that was refused leaves _lastTouchedObject null, so its matching release is
			// refused as well.
			return (_lastTouchedObject == touchedObject);
		}

		public void OnTouchDown(GameObject touchedObject)
		{
			_lastTouchedObject = touchedObject;
		}

		public void OnTouchUp(GameObject touchedObject)
		{
			_lastTouchUpTime = Time.time;
			_lastTouchedObject = null;
		}
	}
}
