using UnityEngine;

using Belsavel.CellBoard;

namespace Belsavel.Expansion
{
	/// <summary>
	/// A state of an expansion's state machine. The expansion behaviour that drives the machine
	/// hands itself to each of these as it sets the machine up, before the first state is entered.
	/// </summary>
	public abstract class ExpansionStateMachineBehaviour : StateMachineBehaviour
	{
		public ExpansionBehaviour ExpansionBehaviour { get; internal set; }
	}
}
