// Unity engine stand-in: Outline.
namespace UnityEngine.UI
{
	/// <summary>
	/// An outline of the graphic on its object, with the colour and offset of a Shadow.
	/// </summary>
	public class Outline : Shadow
	{
	}
}
