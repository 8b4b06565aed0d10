// Unity engine stand-in: Graphics, drawing calls (the stand-in draws nothing).
namespace UnityEngine
{
	public static class Graphics
	{
		/// <summary>Copies a texture into another through a material's shader: nothing to draw in the stand-in.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
