// Unity engine stand-in: Shadow.
namespace UnityEngine.UI
{
	/// <summary>
	/// A drop shadow of the graphic on its object: its colour and offset.
	/// </summary>
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
	}
}
