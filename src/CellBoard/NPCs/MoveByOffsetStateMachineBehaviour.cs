using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// Moves the animated object by offset (world space) as the state is entered.
	/// </summary>
	public class MoveByOffsetStateMachineBehaviour : StateMachineBehaviour
	{
		public Vector3 offset;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.transform.position = animator.transform.position + offset;
		}
	}
}
