// Unity engine stand-in: Texture2D.
namespace UnityEngine
{
	/// <summary>
	/// A 2D texture (blank: the stand-in keeps no pixels).
	/// </summary>
	public class Texture2D : Texture
	{
		internal Texture2D() { }
	}
}
