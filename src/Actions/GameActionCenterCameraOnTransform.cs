/*
 * Switches the main camera's controller into its center-position state and centers it on a
 * transform's position, passing along the state it left. Stop returns the camera to plane
 * locomotion, and Undo does nothing.
 */
namespace Belsavel.Actions
{
	using Belsavel.Core;
	using Belsavel.CameraTools;
	using Belsavel.InputHandling;
	using UnityEngine;

	public class GameActionCenterCameraOnTransform :IGameAction
	{
		// State (this is mutable)
		private Transform _transform;

		public GameActionCenterCameraOnTransform (Transform transform)
		{
			this._transform = transform;
		}
		
		public void Execute()
		{
			if( this._transform == null ) {
				return;
			}


			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			// The previous state ID must be read before ChangeState, because after it the current
			// state is the center state that the next lines cast to CameraStateCenter.
			CameraStateBehaviour.CameraState prevState = cameraController.GetCurrentState ().GetStateID ();
			cameraController.ChangeState (CameraStateBehaviour.CameraState.CenterPosition);
			((CameraStateCenter)cameraController.GetCurrentState()).CenterBoardPosition(this._transform.position,prevState);

		}
		
		public void Stop()
		{
			CameraController cameraController = Camera.main.GetComponent<CameraController>();
			cameraController.ChangeState (CameraStateBehaviour.CameraState.PlaneLocomotion);

		}


		public void Undo()
		{
			
		}

	}
}
