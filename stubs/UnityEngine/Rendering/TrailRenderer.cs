// Unity engine stand-in: TrailRenderer.
namespace UnityEngine
{
	/// <summary>
	/// Draws a trail behind its moving object.
	/// </summary>
	public class TrailRenderer : Renderer
	{
	}
}
