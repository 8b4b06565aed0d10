// Unity engine stand-in: Ray.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A half-line from origin along direction (stored with length 1).
	/// </summary>
	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			float length = (float)Math.Sqrt(direction.sqrMagnitude);
			_direction = length > 1e-5f ? direction * (1f / length) : Vector3.zero;
		}

		public Vector3 origin
		{
			get { return _origin; }
		}

		public Vector3 direction
		{
			get { return _direction; }
		}
	}
}
