// Unity engine stand-in: GridLayoutGroup.
namespace UnityEngine.UI
{
	/// <summary>
	/// Would lay out its children in a grid of cells of one size; it holds that size.
	/// </summary>
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
	}
}
