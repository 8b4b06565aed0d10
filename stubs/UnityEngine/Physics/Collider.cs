// Unity engine stand-in: colliders (shapes that rays and taps can hit).
namespace UnityEngine
{
	public class Collider : Component { }

	/// <summary>A box-shaped collider.</summary>
	public class BoxCollider : Collider { }
}
