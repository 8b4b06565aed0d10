// Unity engine stand-in: UnityEvent<T0>.
using System;

namespace UnityEngine.Events
{
	/// <summary>
	/// An event with one argument.
	/// </summary>
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (var call in PrepareInvoke())
			{
				var withArgument = call as UnityAction<T0>;
				if (withArgument != null) withArgument(arg0);
				else ((UnityAction)call)();
			}
		}
	}
}
