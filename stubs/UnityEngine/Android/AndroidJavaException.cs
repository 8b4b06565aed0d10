// Unity engine stand-in: AndroidJavaException, a Java exception raised through the Android bridge.
using System;

namespace UnityEngine
{
	/// <summary>A Java exception (a missing class or method) raised by a bridge call.</summary>
	public sealed class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message) : base(message) { }
	}
}
