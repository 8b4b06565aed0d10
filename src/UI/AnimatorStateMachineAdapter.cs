using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Drives the Animator on its object (or the first one under it) by name, and calls back when a
	/// named state is entered, updated or left. The events come from the controller: it must carry
	/// an AnimatorStateMachineAdapterBehaviour (on its layer, to hear every state).
	/// </summary>
	public class AnimatorStateMachineAdapter : MonoBehaviour
	{
		private static readonly AnimatorStateEventBitmask[] kSingleEvents =
		{
			AnimatorStateEventBitmask.StateEnter,
			AnimatorStateEventBitmask.StateExit,
			AnimatorStateEventBitmask.StateIK,
			AnimatorStateEventBitmask.StateMachineEnter,
			AnimatorStateEventBitmask.StateMachineExit,
			AnimatorStateEventBitmask.StateMove,
			AnimatorStateEventBitmask.StateUpdate
		};

		/// <summary>
		/// State name, then a single event, to the callbacks added for them.
		/// </summary>
		private readonly Dictionary<string, Dictionary<AnimatorStateEventBitmask, StateEventCallback>> _callbacks =
			new Dictionary<string, Dictionary<AnimatorStateEventBitmask, StateEventCallback>>();

		private Animator _animator;

		private Animator Animator
		{
			get
			{
				if (_animator == null)
				{
					_animator = GetComponentInChildren<Animator>(true);
				}
				return _animator;
			}
		}

		/// <summary>
		/// Without an Animator this only logs a warning.
		/// </summary>
		public void SetTrigger(string parameterName)
		{
			if (Animator == null)
			{
				Debug.LogWarning("No Animator under " + name + " for trigger " + parameterName + ".");
				return;
			}
			Animator.SetTrigger(parameterName);
		}

		/// <summary>
		/// Whether the current state of the base layer has this name (or full path).
		/// </summary>
		public bool IsInState(string stateName)
		{
			return Animator != null && Animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
		}

		/// <summary>
		/// Adds the callback to every event set in the mask; callbacks added earlier stay.
		/// </summary>
		public void AddAnimatorStateCallback(string stateName, AnimatorStateEventBitmask events, StateEventCallback callback)
		{
			Dictionary<AnimatorStateEventBitmask, StateEventCallback> stateCallbacks;
			if (!_callbacks.TryGetValue(stateName, out stateCallbacks))
			{
				stateCallbacks = new Dictionary<AnimatorStateEventBitmask, StateEventCallback>();
				_callbacks.Add(stateName, stateCallbacks);
			}

			foreach (var singleEvent in kSingleEvents)
			{
				if ((events & singleEvent) != 0)
				{
					StateEventCallback existing;
					stateCallbacks.TryGetValue(singleEvent, out existing);
					stateCallbacks[singleEvent] = existing + callback;
				}
			}
		}

		/// <summary>
		/// The callbacks of one event of the state (all of them, combined), or null.
		/// </summary>
		public StateEventCallback GetAnimatorStateCallback(string stateName, AnimatorStateEventBitmask stateEvent)
		{
			Dictionary<AnimatorStateEventBitmask, StateEventCallback> stateCallbacks;
			StateEventCallback callback = null;
			if (_callbacks.TryGetValue(stateName, out stateCallbacks))
			{
				stateCallbacks.TryGetValue(stateEvent, out callback);
			}
			return callback;
		}

		public void RemoveAnimatorStateCallback(string stateName, AnimatorStateEventBitmask events, StateEventCallback callback)
		{
			Dictionary<AnimatorStateEventBitmask, StateEventCallback> stateCallbacks;
			if (!_callbacks.TryGetValue(stateName, out stateCallbacks))
			{
				return;
			}

			foreach (var singleEvent in kSingleEvents)
			{
				StateEventCallback existing;
				if ((events & singleEvent) != 0 && stateCallbacks.TryGetValue(singleEvent, out existing))
				{
					stateCallbacks[singleEvent] = existing - callback;
				}
			}
		}

		/// <summary>
		/// Called by AnimatorStateMachineAdapterBehaviour. The callbacks are gathered first, so
		/// ones added or removed while they run take effect from the next event.
		/// </summary>
		internal void OnAnimatorStateEvent(AnimatorStateInfo stateInfo, AnimatorStateEventBitmask stateEvent)
		{
			var toCall = new List<StateEventCallback>();
			foreach (var pair in _callbacks)
			{
				StateEventCallback callback;
				if (stateInfo.IsName(pair.Key) && pair.Value.TryGetValue(stateEvent, out callback) && callback != null)
				{
					toCall.Add(callback);
				}
			}

			foreach (var callback in toCall)
			{
				callback();
			}
		}
	}
}
