// Unity engine stand-in: Input, the touches, keys and mouse of a frame; there are none unless the host (Player or a test) simulates them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The input of the current frame. The host calls <see cref="SimulateTouches"/> or <see cref="SimulateKeyDown"/> before
	/// a frame: what it gives holds for that next frame only. The mouse (button 0) follows the first touch, as on a device.
	/// </summary>
	public static class Input
	{
		static Touch[] _touches = new Touch[0];
		static int _touchesFrame = -1;
		static readonly Dictionary<KeyCode, int> _keysDown = new Dictionary<KeyCode, int>();

		/// <summary>Makes the next frame report these fingers (a tap is a Began frame, then an Ended frame).</summary>
		public static void SimulateTouches(params Touch[] touches)
		{
			_touches = touches;
			_touchesFrame = Time.frameCount + 1;
		}

		/// <summary>Makes the key count as pressed down during the next frame (KeyCode.Escape: the Android back key).</summary>
		public static void SimulateKeyDown(KeyCode key) { _keysDown[key] = Time.frameCount + 1; }

		/// <summary>Forgets the simulated input (the engine starts over: frame numbers begin again).</summary>
		internal static void Reset()
		{
			_touchesFrame = -1;
			_keysDown.Clear();
		}

		static Touch[] Touches { get { return _touchesFrame == Time.frameCount ? _touches : new Touch[0]; } }

		public static int touchCount { get { return Touches.Length; } }

		public static Touch GetTouch(int index) { return Touches[index]; }

		public static bool GetKeyDown(KeyCode key)
		{
			int frame;
			return _keysDown.TryGetValue(key, out frame) && frame == Time.frameCount;
		}

		public static Vector3 mousePosition
		{
			get { return touchCount > 0 ? new Vector3(Touches[0].position.x, Touches[0].position.y, 0f) : Vector3.zero; }
		}

		public static bool GetMouseButton(int button) { return MouseIn(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }

		public static bool GetMouseButtonDown(int button) { return MouseIn(button, TouchPhase.Began); }

		public static bool GetMouseButtonUp(int button) { return MouseIn(button, TouchPhase.Ended); }

		static bool MouseIn(int button, params TouchPhase[] phases)
		{
			return button == 0 && touchCount > 0 && System.Array.IndexOf(phases, Touches[0].phase) >= 0;
		}
	}
}
