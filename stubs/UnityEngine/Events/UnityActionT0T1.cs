// Unity engine stand-in: UnityAction<T0, T1>.
namespace UnityEngine.Events
{
	/// <summary>
	/// A listener of a UnityEvent with two arguments.
	/// </summary>
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
