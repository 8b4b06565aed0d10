/*
 * Fires a timeout trigger once the customer has waited longer than the configured time, counted
 * from when the sub-state machine was entered.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class WaitingOnHostStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		private const float kDefaultMaxAvatarWaitTime = 3f;

		public string timeoutParameterName = "WaitingOnHostTimeout";

		private float _maxAvatarWaitTime;
		private float _timeStartedWaiting;

		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			_maxAvatarWaitTime = AppConstants.Instance.MaxAvatarWaitTime;
			// A zero or negative configured wait falls back to 3 seconds.
			if (_maxAvatarWaitTime <= 0f)
			{
				_maxAvatarWaitTime = kDefaultMaxAvatarWaitTime;
			}

			_timeStartedWaiting = Time.time;
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// After the deadline, the trigger is set again on every update until the state exits.
			if (Time.time > _timeStartedWaiting + _maxAvatarWaitTime)
			{
				animator.SetTrigger(timeoutParameterName);
			}
		}
	}
}
