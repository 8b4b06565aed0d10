// Unity engine stand-in: Font.
namespace UnityEngine
{
	/// <summary>
	/// A font (only its name; the stand-in draws nothing).
	/// </summary>
	public class Font : Object
	{
	}
}
