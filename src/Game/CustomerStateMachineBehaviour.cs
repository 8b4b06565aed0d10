using UnityEngine;
using Belsavel.CellBoard.NPCs;

namespace Belsavel.Game
{
	/// <summary>
	/// A state of a customer's state machine. The NPC hands itself to each of these as it wakes,
	/// before the first state is entered.
	/// </summary>
	public class CustomerStateMachineBehaviour : StateMachineBehaviour
	{
		public NPC NPC { get; internal set; }

		/// <summary>
		/// The NPC as a customer; null for another kind of NPC.
		/// </summary>
		public Customer Customer
		{
			get { return NPC as Customer; }
		}
	}
}
