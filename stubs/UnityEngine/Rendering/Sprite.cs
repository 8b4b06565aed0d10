// Unity engine stand-in: Sprite.
namespace UnityEngine
{
	/// <summary>
	/// A sprite: a part of a texture that UI images show. The stand-in keeps only its name.
	/// </summary>
	public sealed class Sprite : Object
	{
		internal Sprite() { }

		/// <summary>A sprite of the texture, named as the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name };
		}
	}
}
