using UnityEngine;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// The NPC leaves as the state is entered: it walks to a door's exit and is gone once there
	/// (at once when the board has no door).
	/// </summary>
	public class LeaveBoardStateMachineBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			NPC npc = animator.GetComponent<NPC>();
			if (npc == null)
			{
				return;
			}
			npc.NavigateToFirstPathableWaypoint(
				NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.DoorExit),
				waypoint => Destroy(npc.gameObject),
				() => Destroy(npc.gameObject),
				null);
		}
	}
}
