// Unity engine stand-in: RectTransformUtility.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Conversions between screen points and world points on UI rectangles, through a camera (see
	/// Camera) or, without one, one unit per pixel as a canvas drawn over the screen has it.
	/// </summary>
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : cam.WorldToScreen(worldPoint);
		}

		/// <summary>
		/// The world point where the ray through the screen point meets the rectangle's plane;
		/// false (and zero) when the ray runs along the plane.
		/// </summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
			Vector3 normal = rect.forward;
			float facing = Dot(ray.direction, normal);
			if (Math.Abs(facing) < 1e-6f)
			{
				worldPoint = Vector3.zero;
				return false;
			}
			worldPoint = ray.origin + ray.direction * (Dot(rect.position - ray.origin, normal) / facing);
			return true;
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	}
}
