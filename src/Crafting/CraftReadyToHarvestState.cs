using UnityEngine;

namespace Belsavel.Crafting {
  /// <summary>
  /// The state of a craft cell whose craft is done: selecting the cell harvests it
  /// (OnCraftCellSelected, which subclasses may change).
  /// </summary>
  public class CraftReadyToHarvestState : CraftStateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      CraftCellBehaviour.OnSelected += OnCraftCellSelected;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
      CraftCellBehaviour.OnSelected -= OnCraftCellSelected;
    }

    protected virtual void OnCraftCellSelected() {
      CraftCellBehaviour.HarvestCraft();
    }
  }
}
