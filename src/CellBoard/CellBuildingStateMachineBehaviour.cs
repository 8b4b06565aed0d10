using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A state of a building's state machine (a cell whose item takes time to build). The
	/// building behaviour that drives the machine hands itself to each of these as it sets the
	/// machine up, before the first state is entered.
	/// </summary>
	public class CellBuildingStateMachineBehaviour : StateMachineBehaviour
	{
		public CellBuildingBehaviour BuildingBehaviour { get; internal set; }
	}
}
