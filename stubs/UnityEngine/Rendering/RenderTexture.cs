// Unity engine stand-in: RenderTexture, a texture a camera draws into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		internal RenderTexture() { }
	}
}
