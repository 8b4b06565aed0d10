using UnityEngine;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// One way the main camera moves, a component beside its CameraController; only the current
	/// state is enabled.
	/// </summary>
	public abstract class CameraStateBehaviour : MonoBehaviour
	{
		/// <summary>
		/// The camera's states: moved by the player's fingers over the board, or gliding on its own
		/// to a point.
		/// </summary>
		public enum CameraState
		{
			PlaneLocomotion,
			CenterPosition
		}

		public abstract CameraState GetStateID();

		protected CameraController Controller
		{
			get { return GetComponent<CameraController>(); }
		}
	}
}
