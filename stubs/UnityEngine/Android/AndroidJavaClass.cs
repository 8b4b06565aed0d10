// Unity engine stand-in: AndroidJavaClass, a Java class on the device, answered by the stand-in device (AndroidDevice).
namespace UnityEngine
{
	/// <summary>A Java class of the device, for its static members.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
