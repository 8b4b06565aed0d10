using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Put on an animator controller's layer (or on a state), it passes the states' enter, update
	/// and exit to the nearest AnimatorStateMachineAdapter at or above the Animator's object.
	/// </summary>
	public class AnimatorStateMachineAdapterBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Forward(animator, stateInfo, AnimatorStateEventBitmask.StateEnter);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Forward(animator, stateInfo, AnimatorStateEventBitmask.StateUpdate);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Forward(animator, stateInfo, AnimatorStateEventBitmask.StateExit);
		}

		private static void Forward(Animator animator, AnimatorStateInfo stateInfo, AnimatorStateEventBitmask stateEvent)
		{
			var adapter = animator.GetComponentInParent<AnimatorStateMachineAdapter>();
			if (adapter != null)
			{
				adapter.OnAnimatorStateEvent(stateInfo, stateEvent);
			}
		}
	}
}
