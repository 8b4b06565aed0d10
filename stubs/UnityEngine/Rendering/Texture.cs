// Unity engine stand-in: Texture.
namespace UnityEngine
{
	/// <summary>
	/// The base of the textures: the stand-in holds only the size (no pixels).
	/// </summary>
	public class Texture : Object
	{
		internal Texture() { }

		public int width { get; internal set; }

		public int height { get; internal set; }
	}
}
