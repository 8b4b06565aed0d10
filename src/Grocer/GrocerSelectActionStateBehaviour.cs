using Belsavel.Core;
using TypeReferences;
using UnityEngine;

namespace Belsavel.Grocer
{
	/// <summary>
	/// Gives the grocer the component that answers a tap in this state (the locked dialog, the
	/// repair dialog, the finishing tap) while the state lasts, and takes it away when the state
	/// is left.
	/// </summary>
	public class GrocerSelectActionStateBehaviour : StateMachineBehaviour
	{
		public ClassTypeReference selectAction;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (animator.gameObject.GetComponent(selectAction.Type) == null)
			{
				animator.gameObject.AddComponent(selectAction.Type);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Object.Destroy(animator.gameObject.GetComponent(selectAction.Type));
		}
	}
}
