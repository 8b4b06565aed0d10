using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Rotations as the server stores them.
	/// </summary>
	public static class QuaternionExtensions
	{
		/// <summary>
		/// The rotation about Y in whole degrees, as MoveCellChangeEventMessage sends it: 89.6
		/// becomes 90.
		/// </summary>
		public static int ClientToServerRotation(this Quaternion rotation)
		{
			return Mathf.RoundToInt(rotation.eulerAngles.y);
		}
	}
}
