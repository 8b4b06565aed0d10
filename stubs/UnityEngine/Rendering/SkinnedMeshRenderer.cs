// Unity engine stand-in: SkinnedMeshRenderer.
namespace UnityEngine
{
	/// <summary>Draws a mesh bent by a skeleton; the stand-in holds the mesh only.</summary>
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
}
