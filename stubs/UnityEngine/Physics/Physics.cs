// Unity engine stand-in: Physics, ray and sphere casts against the colliders of active objects (by their world-space boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Casts: a ray (or a sphere swept along it) hits every collider of an active object whose world-space box (grown by the
	/// sphere's radius) it meets within the distance, including one it starts in; the hits come in the objects' order.
	/// </summary>
	public static class Physics
	{
		const int IgnoreRaycastLayer = 2;

		public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, 0f, float.PositiveInfinity, ~(1 << IgnoreRaycastLayer)); }

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) { return Cast(ray, radius, maxDistance, layerMask); }

		static RaycastHit[] Cast(Ray ray, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				collider.WorldBounds(out min, out max);
				float[] low = { min.x - radius, min.y - radius, min.z - radius };
				float[] high = { max.x + radius, max.y + radius, max.z + radius };
				float near = 0f, far = maxDistance;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					if (Math.Abs(direction[axis]) < 1e-8f)
					{
						if (origin[axis] < low[axis] || origin[axis] > high[axis]) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (low[axis] - origin[axis]) / direction[axis];
					float t2 = (high[axis] - origin[axis]) / direction[axis];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit(collider));
			}
			return hits.ToArray();
		}
	}
}
