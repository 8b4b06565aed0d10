// Unity engine stand-in: VerticalWrapMode.
namespace UnityEngine
{
	/// <summary>
	/// What a uGUI text does with lines below its rectangle.
	/// </summary>
	public enum VerticalWrapMode
	{
		Truncate,
		Overflow
	}
}
