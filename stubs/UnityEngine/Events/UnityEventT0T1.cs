// Unity engine stand-in: UnityEvent<T0, T1>.
using System;

namespace UnityEngine.Events
{
	/// <summary>
	/// An event with two arguments.
	/// </summary>
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (var call in PrepareInvoke())
			{
				var withArguments = call as UnityAction<T0, T1>;
				if (withArguments != null) withArguments(arg0, arg1);
				else ((UnityAction)call)();
			}
		}
	}
}
