/*
 * Animator state for a cell that is cooking. On entry it loads the optional effect prefab onto the
 * cell pivot, half a unit above it, and attaches the crafting progress view. On exit it destroys
 * the effect and removes that view.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using UnityEngine;

namespace Belsavel.Game
{
  /**
   * State behaviour to control the animation states.
   **/
  public class CookingCraftingState : CraftStateMachineBehaviour
  {
    [SerializeField]
    string _effectPrefabName;

    /// <summary>
    /// Set from the load callback, so it stays null until the prefab has finished loading.
    /// </summary>
    GameObject _particlesInstance;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      var cellObject = CraftCellBehaviour.gameObject.GetComponent<Cell>().pivot.gameObject;

      if (!string.IsNullOrEmpty(_effectPrefabName))
      {
        PrefabLoader.InstantiateOnObject(cellObject, _effectPrefabName, delegate(GameObject obj)
        {
          _particlesInstance = obj;
          _particlesInstance.transform.localPosition = Vector3.up * 0.5f;
        });
      }

      ContextualCellBehaviour.AddContextualCellBehaviour<CraftingProgressViewController>(CraftCellBehaviour);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      Destroy(_particlesInstance);

      ContextualCellBehaviour.RemoveContextualCellBehaviour<CraftingProgressViewController>(CraftCellBehaviour);
    }
  }
}
