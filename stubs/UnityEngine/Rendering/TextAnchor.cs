// Unity engine stand-in: TextAnchor.
namespace UnityEngine
{
	/// <summary>
	/// Where a uGUI text sits in its rectangle.
	/// </summary>
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}
}
