using UnityEngine;

using Belsavel.CellBoard;

namespace Belsavel.Crafting {
  /// <summary>
  /// A state of a craft cell's state machine. The craft cell behaviour that plays the machine
  /// hands itself to each of these as it sets the machine up, before the first state is entered.
  /// </summary>
  public class CraftStateMachineBehaviour : StateMachineBehaviour {
    public CraftCellBehaviour CraftCellBehaviour { get; internal set; }

    /// <summary>
    /// The crafting cell; null until the behaviour has been handed its craft cell.
    /// </summary>
    public Cell Cell {
      get { return CraftCellBehaviour == null ? null : CraftCellBehaviour.GetComponent<Cell>(); }
    }
  }
}
