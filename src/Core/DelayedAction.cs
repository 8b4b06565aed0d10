using System;
using System.Collections;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Container class containing an action to perform and its delay before beginning the action.
	/// </summary>
	public class DelayedAction  
	{
		private Action _action;
		private float _delay;
		/// <summary>
		/// Set on the first Process or ProcessAfterDelay call. After that, neither method runs the
		/// action again.
		/// </summary>
		private bool _wasStarted;
		
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="action">
		/// Action to be performed.
		/// </param>
		/// <param name="delay">
		/// Delay for the action to begin
		/// </param>
		public DelayedAction(Action action, float delay = 0f)
		{
			_action = action;
			_delay = delay;
			_wasStarted = false;
		}
		
		/// <summary>
		/// Returns a class and method name for debugging purposes
		/// </summary>
		/// <returns>
		/// The class and method name
		/// </returns>
		public override string ToString()
		{
			// Target is null for a static method, which gives ".MethodName".
			return _action.Target + "." + _action.Method.Name;
		}
		
		/// <summary>
		/// Performs the delayed action without the delay
		/// </summary>
		public void Process()
		{
			// A second call, or a call after ProcessAfterDelay has begun, does nothing.
			if (WasStarted == false)
			{
				_wasStarted = true;
				_action();
			}
		}
		
		/// <summary>
		/// Performs the delayed action after the delay
		/// </summary>
		public IEnumerator ProcessAfterDelay()
		{
			if (WasStarted == false)
			{
				// The flag is set before the wait. If the coroutine is stopped during the wait,
				// the action never runs and cannot be started again.
				_wasStarted = true;
				// WaitForSeconds uses scaled time, so DebugSettings.timescale stretches or
				// shortens this delay.
				yield return new WaitForSeconds(_delay);
				_action();
			}
		}
		
		/// <summary>
		/// Gets the action
		/// </summary>
		/// <value>
		/// The action
		/// </value>
		public Action Action
		{
			get { return _action; }
		}
		
		
		/// <summary>
		/// Gets a value indicating whether this instance was started.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance was started; otherwise, <c>false</c>.
		/// </value>
		public bool WasStarted
		{
			get { return _wasStarted; }
		}
		
		/// <summary>
		/// Gets the delay.
		/// </summary>
		/// <value>
		/// The delay.
		/// </value>
		public float Delay
		{
			get { return _delay; }
		}
	}
}
