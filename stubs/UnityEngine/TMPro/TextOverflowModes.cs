// Unity engine stand-in: TextOverflowModes (TextMesh Pro).
namespace TMPro
{
	/// <summary>
	/// What a TextMesh Pro text does with text that does not fit.
	/// </summary>
	public enum TextOverflowModes
	{
		Overflow,
		Truncate
	}
}
