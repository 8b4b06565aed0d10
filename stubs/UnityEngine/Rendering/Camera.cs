// Unity engine stand-in: Camera.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A camera. The stand-in projects straight along the camera's forward direction, one world unit
	/// per pixel, with the camera's position at the centre of the screen; so a screen point and the
	/// world points it covers convert both ways.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		/// <summary>The first active camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			Vector3 origin = t.position + t.right * (position.x - Screen.width / 2f) + t.up * (position.y - Screen.height / 2f);
			return new Ray(origin, t.forward);
		}

		/// <summary>The screen point (in pixels from the bottom left) that shows a world point.</summary>
		internal Vector2 WorldToScreen(Vector3 point)
		{
			Transform t = transform;
			Vector3 offset = point - t.position;
			return new Vector2(Dot(offset, t.right) + Screen.width / 2f, Dot(offset, t.up) + Screen.height / 2f);
		}

		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	}
}
