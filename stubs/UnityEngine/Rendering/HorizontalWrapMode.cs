// Unity engine stand-in: HorizontalWrapMode.
namespace UnityEngine
{
	/// <summary>
	/// What a uGUI text does with lines wider than its rectangle.
	/// </summary>
	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow
	}
}
