// Unity engine stand-in: UnityAction<T0>.
namespace UnityEngine.Events
{
	/// <summary>
	/// A listener of a UnityEvent with one argument.
	/// </summary>
	public delegate void UnityAction<T0>(T0 arg0);
}
