// Unity engine stand-in: colliders (shapes that rays and taps can hit).
namespace UnityEngine
{
	/// <summary>A shape that ray and sphere casts hit: the stand-in takes a box of one unit on each side around the object.</summary>
	public class Collider : Component
	{
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>The smallest world-space box (as min and max corners) that holds the collider's box as its object is placed.</summary>
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 local = LocalCenter + Vector3.Scale(LocalSize, new Vector3((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f));
				Vector3 p = transform.TransformPoint(local);
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
		}
	}

	/// <summary>A box-shaped collider: a box of the given size around the given centre, in the object's own space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }

		internal override Vector3 LocalSize { get { return size; } }
	}
}
