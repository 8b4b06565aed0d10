// Unity engine stand-in: FontStyle.
namespace UnityEngine
{
	/// <summary>
	/// The style of a uGUI text.
	/// </summary>
	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}
}
