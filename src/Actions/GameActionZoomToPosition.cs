namespace Belsavel.Actions
{
	using System;
	using Belsavel.CameraTools;
	using UnityEngine;

	/// <summary>
	/// Glides the main camera to a position (closer to something the player looks at); Undo
	/// glides it back to where it was and then raises CameraUndoZoomedToPositionFinished.
	/// </summary>
	public class GameActionZoomToPosition : IGameAction
	{
		public static event Action CameraUndoZoomedToPositionFinished = delegate { };

		// State (this is mutable)
		private Vector3 _position;
		private Vector3 _previousPosition;
		private CameraStateBehaviour.CameraState _previousState;
		private bool _executed;

		public GameActionZoomToPosition(Vector3 position)
		{
			this._position = position;
		}

		/// <summary>
		/// The camera stays at the position (in the centring state, so the player's fingers do not
		/// move it) until Undo or Stop.
		/// </summary>
		public void Execute()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			_previousState = cameraController.GetCurrentState().GetStateID();
			_previousPosition = cameraController.transform.position;
			_executed = true;
			cameraController.ChangeState(CameraStateBehaviour.CameraState.CenterPosition);
			((CameraStateCenter)cameraController.GetCurrentState()).MoveToPosition(_position, CameraStateBehaviour.CameraState.CenterPosition, null);
		}

		public void Stop()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.PlaneLocomotion);
		}

		public void Undo()
		{
			if (!_executed)
			{
				return;
			}
			_executed = false;
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState(CameraStateBehaviour.CameraState.CenterPosition);
			((CameraStateCenter)cameraController.GetCurrentState()).MoveToPosition(_previousPosition, _previousState, () => CameraUndoZoomedToPositionFinished());
		}
	}
}
