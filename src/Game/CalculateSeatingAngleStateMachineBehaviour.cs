using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public class CalculateSeatingAngleStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		public string parameterName = "ApproachingChairFromAngle";

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			var chairWaypoint = NPC.CurrentWaypoint as ChairNPCWaypoint;
			if (chairWaypoint == null || chairWaypoint.Chair == null)
			{
				return;
			}

			var lookAtRotation = Quaternion.LookRotation(chairWaypoint.Chair.transform.position - NPC.transform.position);

			// Get the direction of the avatar.
			float full_angle;
			float chair_rot;

            // get full angle
			full_angle = lookAtRotation.eulerAngles.y;
			// Get the direction of the chair so we can have an offset
			chair_rot = chairWaypoint.Chair.transform.eulerAngles.y;

			// This is the approach angle relative to the chair's facing, wrapped to the range
			// 0–359 for the animator.
			int angle = Mathf.RoundToInt(full_angle - chair_rot);

			// Wrap the angle into a full circle
			angle = MathUtils.CircularMod(angle, 360);

			animator.SetFloat (parameterName, angle);
		}
	}
}
