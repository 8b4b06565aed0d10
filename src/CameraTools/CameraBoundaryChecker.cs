using UnityEngine;

using Belsavel.CellBoard;

namespace Belsavel.CameraTools
{
	/// <summary>
	/// Keeps the camera over the board: its height between cameraMinHeight and cameraMaxHeight,
	/// and the board point it looks at within the board's slots.
	/// </summary>
	public class CameraBoundaryChecker : MonoBehaviour
	{
		public float cameraMinHeight = 5f;
		public float cameraMaxHeight = 20f;

		/// <summary>
		/// The nearest allowed camera position to the one given, for the camera's current
		/// rotation.
		/// </summary>
		public Vector3 ClampPosition(Vector3 position)
		{
			position.y = Mathf.Clamp(position.y, cameraMinHeight, cameraMaxHeight);
			if (BoardManager.Instance == null)
			{
				return position;
			}

			Rect bounds = BoardManager.Instance.grid.bounds;
			Vector3 board = BoardManager.Instance.transform.position;
			Vector3 lookedAt = CameraStateCenter.GroundPointSeenFrom(position, transform.forward, board.y);
			float x = Mathf.Clamp(lookedAt.x, board.x + bounds.x, board.x + bounds.x + bounds.width);
			float z = Mathf.Clamp(lookedAt.z, board.z + bounds.y, board.z + bounds.y + bounds.height);
			return position + new Vector3(x - lookedAt.x, 0, z - lookedAt.z);
		}
	}
}
