// Unity engine stand-in: UnityEvent.
using System;

namespace UnityEngine.Events
{
	/// <summary>
	/// An event with no arguments.
	/// </summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (var call in PrepareInvoke())
			{
				((UnityAction)call)();
			}
		}
	}
}
