using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Positions as the server stores them.
	/// </summary>
	public static class Vector3Extensions
	{
		/// <summary>
		/// A board position in the server's coordinates. The server's X and Z are the board's
		/// model-space x and z, one unit per slot (expansion rects from the server are laid out at
		/// their own x and y as x and z), so the vector is returned as it is; callers round x and z
		/// to whole slots.
		/// </summary>
		public static Vector3 ClientToServerVector(this Vector3 position)
		{
			return position;
		}
	}
}
