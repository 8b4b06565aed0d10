// Unity engine stand-in: Collision2D, what a 2D physics contact tells (nothing in the stand-in collides).
namespace UnityEngine
{
	public class Collision2D { }
}
