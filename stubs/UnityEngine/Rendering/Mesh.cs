// Unity engine stand-in: Mesh, a model's shape (the stand-in holds no vertices).
namespace UnityEngine
{
	public sealed class Mesh : Object { }
}
