// Unity engine stand-in: Collision, what a 3D physics contact tells (nothing in the stand-in collides).
namespace UnityEngine
{
	public class Collision { }
}
