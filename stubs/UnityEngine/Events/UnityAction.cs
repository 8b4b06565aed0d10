// Unity engine stand-in: UnityAction.
namespace UnityEngine.Events
{
	/// <summary>
	/// A listener of a UnityEvent with no arguments.
	/// </summary>
	public delegate void UnityAction();
}
