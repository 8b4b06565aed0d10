// Unity engine stand-in: RaycastHit, what a ray or sphere cast hit.
namespace UnityEngine
{
	/// <summary>One collider that a cast hit.</summary>
	public struct RaycastHit
	{
		readonly Collider _collider;

		internal RaycastHit(Collider collider) { _collider = collider; }

		public Collider collider { get { return _collider; } }
	}
}
