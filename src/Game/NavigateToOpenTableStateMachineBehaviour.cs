/*
 * Starts a table search from this animator state and mirrors its progress into two animator bools.
 * Entry clears both. Each update sets the finding flag and asks the customer to navigate, unless a
 * path request is already in flight or a path has been found. The callbacks then clear finding and
 * set found to match the result.
 */
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using UnityEngine;

namespace Belsavel.Game
{
	public class NavigateToOpenTableStateMachineBehaviour : CustomerStateMachineBehaviour
	{
		/// <summary>
		/// Kept so the navigation callbacks, which get no animator, can set its parameters.
		/// </summary>
		private Animator _animator;
		public string findingPathToTableParameterName = "FindingPathToTable";
		public string foundPathBoolParameterName = "FoundPathToTable";

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_animator = animator;

			_animator.SetBool(foundPathBoolParameterName, false);
			_animator.SetBool(findingPathToTableParameterName, false);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (Customer.IsRequestingPath())
			{
				return;
			}

			if (animator.GetBool(foundPathBoolParameterName))
			{
				return;
			}

			animator.SetBool(findingPathToTableParameterName, true);
			// The no-path and no-table outcomes share one handler, so the animator sees the same
			// flags for both.
			Customer.NavigateToOpenTable(HandlePathFoundToTable, HandleNoPathFoundToTable, HandleNoPathFoundToTable);
		}

		private void HandlePathFoundToTable(NPCWaypoint chairWaypoint)
		{
			_animator.SetBool(foundPathBoolParameterName, true);
			_animator.SetBool(findingPathToTableParameterName, false);
		}

		private void HandleNoPathFoundToTable()
		{
			_animator.SetBool(foundPathBoolParameterName, false);
			_animator.SetBool(findingPathToTableParameterName, false);
		}
	}
}
