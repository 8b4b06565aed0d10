using UnityEngine;

using Belsavel.GameModes;
using Belsavel.InputHandling;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// The player moves the camera: one finger drags the board along (the camera slides over it),
	/// two fingers pinch to come closer or go higher. It stays still while an item is being edited,
	/// since the finger then moves the item. The camera is kept over the board
	/// (CameraBoundaryChecker).
	/// </summary>
	public class CameraStatePlaneLocomotion : CameraStateBehaviour
	{
		/// <summary>
		/// World units the camera climbs per screen pixel of pinch.
		/// </summary>
		const float kZoomPerPixel = 0.02f;

		bool _moving;

		public override CameraState GetStateID()
		{
			return CameraState.PlaneLocomotion;
		}

		void OnEnable()
		{
			TouchInput.TouchMove += HandleTouchMove;
			TouchInput.TouchEnd += HandleTouchEnd;
			TouchInput.TouchCancel += HandleTouchEnd;
		}

		void OnDisable()
		{
			TouchInput.TouchMove -= HandleTouchMove;
			TouchInput.TouchEnd -= HandleTouchEnd;
			TouchInput.TouchCancel -= HandleTouchEnd;
			EndMove();
		}

		void HandleTouchMove(TouchInput.TouchEventData data)
		{
			if (GameMode.IsActive(typeof(EditableItemEditMode)) || (data.TouchDelta.x == 0 && data.TouchDelta.y == 0 && TouchInput.TouchCount < 2))
			{
				return;
			}
			if (!_moving)
			{
				_moving = true;
				Controller.NotifyMoveStarted();
			}

			Vector3 position = transform.position;
			if (TouchInput.TouchCount >= 2)
			{
				position -= transform.forward * (TouchUtils.GetPinchDistanceChange(0, 1) * kZoomPerPixel);
			}
			else
			{
				// The camera slides level, one world unit per pixel, so the board follows the finger.
				Vector3 right = transform.right;
				Vector3 up = transform.up;
				right.y = 0;
				up.y = 0;
				position -= right * data.TouchDelta.x + up * data.TouchDelta.y;
			}
			CameraBoundaryChecker boundary = GetComponent<CameraBoundaryChecker>();
			transform.position = boundary != null ? boundary.ClampPosition(position) : position;
		}

		void HandleTouchEnd(TouchInput.TouchEventData data)
		{
			EndMove();
		}

		void EndMove()
		{
			if (_moving)
			{
				_moving = false;
				Controller.NotifyMoveEnded();
			}
		}
	}
}
