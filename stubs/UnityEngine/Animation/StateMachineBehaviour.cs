// Unity engine stand-in: StateMachineBehaviour, a script attached to an animator controller's state or state machine.
namespace UnityEngine
{
	/// <summary>
	/// A script of an animator state or state machine. Each Animator gets its own instances (made from the controller's
	/// definition), which hear the state's entry, every frame in it, and its exit.
	/// </summary>
	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }

		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}
}
