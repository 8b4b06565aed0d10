// Unity engine stand-in: UnityEventBase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Keeps the listeners that code adds at run time, in the order added. Each invocation works
	/// on a copy of the list, so listeners added or removed by a listener take effect from the
	/// next invocation.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> _runtimeCalls = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			_runtimeCalls.Add(call);
		}

		/// <summary>
		/// Removes every entry of the same method on the same target.
		/// </summary>
		protected void RemoveCall(Delegate call)
		{
			_runtimeCalls.RemoveAll(existing => existing.Equals(call));
		}

		/// <summary>
		/// The listeners to call now, in order.
		/// </summary>
		protected Delegate[] PrepareInvoke()
		{
			return _runtimeCalls.ToArray();
		}
	}
}
