// Unity engine stand-in: Collider2D, a 2D physics shape (nothing in the stand-in collides).
namespace UnityEngine
{
	public class Collider2D : Behaviour { }
}
