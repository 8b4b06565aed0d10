/*
 * Animator state that shows the finished food on a cooking cell. On entry it takes the cell's
 * secondary item id and instantiates that item at the anchor given by a TransformHolder inside the
 * cell's item. It subscribes to CellItemLoaded so the food is placed again when the cell item
 * reloads. Exit and destruction remove the food and unsubscribe from that event.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.Game
{
  /**
   * State behaviour to control the ReadyToHarvestState animation states.
   **/
  public class CookingReadyToHarvestState : CraftStateMachineBehaviour
  {
    GameObject _food;
    ItemInstantiator _instantiator;
    Transform _foodAnchor;
    int _foodItemId;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      // Unsubscribing with a new delegate works because delegates compare equal by target and
      // method.
      Cell.CellItemLoaded += new Cell.CellCallback(OnCellItemLoaded);
      _foodItemId = CraftCellBehaviour.SecondaryItemId;
      LoadFood();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      Cell.CellItemLoaded -= new Cell.CellCallback(OnCellItemLoaded);
      RemoveFood();
    }

    /// <summary>
    /// Also removes the ItemInstantiator component this state added to the anchor object, and
    /// unsubscribes only while the cell still exists.
    /// </summary>
    void OnDestroy()
    {
      RemoveFood();

      if (_instantiator != null)
      {
        Destroy(_instantiator);
        _instantiator = null;
      }

      if (Cell != null)
      {
        Cell.CellItemLoaded -= new Cell.CellCallback(OnCellItemLoaded);
      }
    }

    /// <summary>
    /// Clearing the id makes any later LoadFood call return without spawning anything.
    /// </summary>
    void RemoveFood()
    {
      if (_food != null)
      {
        Destroy(_food);
        _food = null;
      }

      _foodItemId = 0;
    }

    /// <summary>
    /// The anchor is looked up only once per state instance. If the cell item has no
    /// TransformHolder yet, both the anchor and the instantiator stay null and nothing is spawned.
    /// </summary>
    void UpdateAnchor()
    {
      if (_foodAnchor == null)
      {
        var transformHolder = Cell.item.gameObject.GetComponentInChildren<TransformHolder>();
        if (transformHolder != null)
        {
          _foodAnchor = transformHolder.transformRef;
          _instantiator = _foodAnchor.gameObject.AddComponent<ItemInstantiator>();
        }
      }
    }

    /// <summary>
    /// Any food already shown is destroyed before the new one is requested. The new object is
    /// parented to the anchor at its origin when the instantiator calls back.
    /// </summary>
    void LoadFood()
    {
      if (_foodItemId == 0)
      {
        //If we are moving a cell state coming from being placed it will not have had an assigned transitional item id so we need to check watch for a nil item id
        return;
      }

      if (_food != null)
      {
        Destroy(_food);
      }

      UpdateAnchor();
      if (_instantiator != null)
      {
        _instantiator.InstantiateItem(_foodItemId, delegate(GameObject newObject)
        {
          _food = newObject;
          _food.transform.parent = _foodAnchor;
          _food.transform.localPosition = Vector3.zero;
        });
      }
    }

    void OnCellItemLoaded(Cell cell)
    {
      LoadFood();
    }
  }
}
