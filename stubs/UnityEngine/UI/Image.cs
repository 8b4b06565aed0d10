// Unity engine stand-in: Image.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI image: it holds the sprite it shows.
	/// </summary>
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}
}
