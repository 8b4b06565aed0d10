// Unity engine stand-in: MaskableGraphic.
namespace UnityEngine.UI
{
	/// <summary>
	/// A graphic that a mask can clip.
	/// </summary>
	public abstract class MaskableGraphic : Graphic
	{
	}
}
