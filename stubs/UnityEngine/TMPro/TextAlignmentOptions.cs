// Unity engine stand-in: TextAlignmentOptions (TextMesh Pro).
namespace TMPro
{
	/// <summary>
	/// Where a TextMesh Pro text sits in its rectangle.
	/// </summary>
	public enum TextAlignmentOptions
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}
}
