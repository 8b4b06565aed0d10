// Unity engine stand-in: AndroidJavaObject, a Java object on the device, answered by the stand-in device (AndroidDevice).
namespace UnityEngine
{
	/// <summary>
	/// An instance of a Java class of the device. Calls go to <see cref="AndroidDevice"/>, which knows the classes and
	/// methods the game uses and throws <see cref="AndroidJavaException"/> for any other, as the real bridge does.
	/// </summary>
	public class AndroidJavaObject
	{
		/// <summary>Makes an instance of the Java class with the constructor taking these arguments.</summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			AndroidDevice.Construct(className, args);
		}

		/// <summary>Stands for the class itself or an object the device already has; no Java constructor runs.</summary>
		internal AndroidJavaObject(string className, bool existing)
		{
			ClassName = className;
			AndroidDevice.FindClass(className);
		}

		internal string ClassName { get; private set; }

		public void Call(string methodName, params object[] args) { AndroidDevice.Call(ClassName, methodName, typeof(void), args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidDevice.Call(ClassName, methodName, typeof(ReturnType), args);
		}

		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)AndroidDevice.GetStatic(ClassName, fieldName, typeof(FieldType)); }
	}
}
