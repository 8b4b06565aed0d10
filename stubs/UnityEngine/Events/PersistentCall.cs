// Unity engine stand-in: a persistent listener of a UnityEvent (the wiring a prefab stores).
using System;

namespace UnityEngine.Events
{
	/// <summary>
	/// A listener stored with the event: a method of an object named by its name. Instantiate copies
	/// it with the event and points the target at the clone.
	/// </summary>
	[Serializable]
	internal sealed class PersistentCall
	{
		[SerializeField] private Object _target;
		[SerializeField] private string _methodName;

		public PersistentCall(Object target, string methodName)
		{
			_target = target;
			_methodName = methodName;
		}

		private PersistentCall() { }

		public Object Target { get { return _target; } }

		public string MethodName { get { return _methodName; } }
	}
}
