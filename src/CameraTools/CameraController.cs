using System;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// Drives the main camera through its states (CameraStateBehaviour components on the camera;
	/// the plane locomotion and centring states are added when missing). It starts in
	/// PlaneLocomotion, and tells listeners when the player starts and stops moving the camera.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraController : MonoBehaviour
	{
		public static event Action OnCamerMoveStarted = delegate { };
		public static event Action OnCamerMoveEnded = delegate { };

		CameraStateBehaviour _currentState;

		void Awake()
		{
			gameObject.GetOrAddComponent<CameraStatePlaneLocomotion>();
			gameObject.GetOrAddComponent<CameraStateCenter>();
			foreach (CameraStateBehaviour state in GetComponents<CameraStateBehaviour>())
			{
				state.enabled = false;
			}
			ChangeState(CameraStateBehaviour.CameraState.PlaneLocomotion);
		}

		public CameraStateBehaviour GetCurrentState()
		{
			return _currentState;
		}

		/// <summary>
		/// Makes the state with this id current (enabled) and the previous one disabled.
		/// </summary>
		public void ChangeState(CameraStateBehaviour.CameraState stateId)
		{
			foreach (CameraStateBehaviour state in GetComponents<CameraStateBehaviour>())
			{
				if (state.GetStateID() != stateId || state == _currentState)
				{
					continue;
				}
				if (_currentState != null)
				{
					_currentState.enabled = false;
				}
				_currentState = state;
				state.enabled = true;
				return;
			}
		}

		internal void NotifyMoveStarted()
		{
			OnCamerMoveStarted();
		}

		internal void NotifyMoveEnded()
		{
			OnCamerMoveEnded();
		}
	}
}
