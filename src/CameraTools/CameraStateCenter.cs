using System;

using UnityEngine;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// Glides the camera to a point on its own (centring a board position, or to a camera
	/// position), then hands the camera to the state it is told to return to.
	/// </summary>
	public class CameraStateCenter : CameraStateBehaviour
	{
		const float kGlideSeconds = 0.3f;

		Vector3 _from;
		Vector3 _to;
		float _elapsed;
		bool _gliding;
		CameraState _returnState;
		Action _onArrived;

		public override CameraState GetStateID()
		{
			return CameraState.CenterPosition;
		}

		/// <summary>
		/// Glides so that the board position is in the middle of the screen, keeping the camera's
		/// height, then returns to returnState.
		/// </summary>
		public void CenterBoardPosition(Vector3 boardPosition, CameraState returnState)
		{
			Vector3 seen = GroundPointSeenFrom(transform.position, transform.forward, boardPosition.y);
			MoveToPosition(transform.position + (boardPosition - seen), returnState, null);
		}

		/// <summary>
		/// Glides the camera to the position (kept over the board), then returns to returnState and
		/// calls onArrived.
		/// </summary>
		public void MoveToPosition(Vector3 position, CameraState returnState, Action onArrived)
		{
			CameraBoundaryChecker boundary = GetComponent<CameraBoundaryChecker>();
			_from = transform.position;
			_to = boundary != null ? boundary.ClampPosition(position) : position;
			_elapsed = 0;
			_returnState = returnState;
			_onArrived = onArrived;
			_gliding = true;
		}

		void Update()
		{
			if (!_gliding)
			{
				return;
			}
			_elapsed += Time.deltaTime;
			float t = Mathf.Clamp(_elapsed / kGlideSeconds, 0f, 1f);
			transform.position = _from + (_to - _from) * t;
			if (t < 1f)
			{
				return;
			}
			_gliding = false;
			Action onArrived = _onArrived;
			_onArrived = null;
			Controller.ChangeState(_returnState);
			if (onArrived != null)
			{
				onArrived();
			}
		}

		/// <summary>
		/// The point at height groundHeight that a camera at position looking along forward sees
		/// in the middle of the screen; the position itself when it looks level.
		/// </summary>
		internal static Vector3 GroundPointSeenFrom(Vector3 position, Vector3 forward, float groundHeight)
		{
			if (forward.y > -0.0001f)
			{
				return new Vector3(position.x, groundHeight, position.z);
			}
			float distance = (groundHeight - position.y) / forward.y;
			return position + forward * distance;
		}
	}
}
