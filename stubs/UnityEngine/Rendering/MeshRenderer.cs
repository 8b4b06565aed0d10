// Unity engine stand-in: MeshRenderer.
namespace UnityEngine
{
	/// <summary>
	/// Draws the mesh of its object.
	/// </summary>
	public class MeshRenderer : Renderer
	{
	}
}
