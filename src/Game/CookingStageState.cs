/*
 * Animator state that shows a cooking-stage prefab, chosen by how far the craft has progressed. On
 * entry it gathers up to four non-empty stage prefab names for the secondary item. Each update
 * then picks a stage from the ratio of elapsed time to total time, and loads that prefab only when
 * the name changes. The prefab is spawned at a TransformHolder anchor inside the cell item and is
 * replaced when the cell item reloads.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Game
{
  /**
   * State behaviour to control the animation variables between the ReadyToHarvestState and IdleState animation states.
   **/
  public class CookingStageState : CraftStateMachineBehaviour
  {
    GameObject _food;
    List<string> _prefabNames;
    string _prefabName;
    Transform _foodAnchor;
    PrefabLoader _prefabLoader;

    /// <summary>
    /// The stage is found by integer arithmetic as count × elapsed ÷ (elapsed + remaining), clamped
    /// to the last index. For example, with 4 stages, 30 seconds elapsed and 90 remaining, 4×30÷120
    /// = 1, so the second prefab is shown. When remaining reaches 0, 4×120÷120 = 4, which clamps to
    /// 3. A total of 0 stays on the first stage.
    /// </summary>
    string NextPrefabName()
    {
      if (_prefabNames.Count == 0)
      {
        return string.Empty;
      }

      int remainingTime = CraftCellBehaviour.CraftTimeRemaining;
      int elapsedTime = CraftCellBehaviour.CraftTimeElapsed;

      int stageIndex = 0;
      if (remainingTime + elapsedTime > 0)
      {
        stageIndex = _prefabNames.Count * elapsedTime / (remainingTime + elapsedTime);
      }

      stageIndex = Mathf.RoundToInt(Mathf.Clamp(stageIndex, 0, _prefabNames.Count - 1));
      return _prefabNames[stageIndex];
    }

    /// <summary>
    /// Skipping equal names keeps the per-frame update from reloading the same prefab every frame.
    /// </summary>
    void UpdateFoodWithPrefabName(string prefabName)
    {
      if (prefabName.Equals(_prefabName))
      {
        return;
      }

      _prefabName = prefabName;
      LoadFood();
    }

    void UpdateAnchor()
    {
      if (_foodAnchor == null)
      {
        var transformHolder = Cell.item.gameObject.GetComponentInChildren<TransformHolder>();
        if (transformHolder != null)
        {
          _foodAnchor = transformHolder.transformRef;
          if (_prefabLoader == null)
          {

            _prefabLoader = _foodAnchor.gameObject.AddComponent<PrefabLoader>();
          }
        }
      }
    }

    /// <summary>
    /// The old food is destroyed only inside the load callback, so the previous stage stays visible
    /// until its replacement has loaded.
    /// </summary>
    void LoadFood()
    {
      if (string.IsNullOrEmpty(_prefabName))
      {
        return;
      }

      if (_prefabLoader != null)
      {
        _prefabLoader.InstantiateObject(_prefabName, delegate(GameObject newObject)
        {
          if (_food != null)
          {
            Destroy(_food);
          }
          _food = newObject;
          _food.transform.parent = _foodAnchor;
          _food.transform.localPosition = Vector3.zero;
        });
      }
    }

    /// <summary>
    /// When the cell item reloads, the anchor is looked up again and the current stage prefab is
    /// spawned again.
    /// </summary>
    void OnCellItemLoaded(Cell cell)
    {
      UpdateAnchor();
      if (_foodAnchor == null || string.IsNullOrEmpty(_prefabName))
      {
        return;
      }

      LoadFood();
    }

    void OnDestroy()
    {
      if (_prefabLoader != null)
      {
        Destroy(_prefabLoader);
        _prefabLoader = null;
      }

      if (Cell != null)
      {
        Cell.CellItemLoaded -= new Cell.CellCallback(OnCellItemLoaded);
      }
    }

    /// <summary>
    /// Does nothing until an anchor exists and at least one stage prefab name was found on entry.
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      UpdateAnchor();
      if (_foodAnchor == null || _prefabNames == null || _prefabNames.Count == 0)
      {
        return;
      }

      string prefabName = NextPrefabName();
      UpdateFoodWithPrefabName(prefabName);
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      int secondaryItemId = CraftCellBehaviour.SecondaryItemId;

      _prefabName = string.Empty;
      _prefabNames = new List<string>();
      Cell.CellItemLoaded += new Cell.CellCallback(OnCellItemLoaded);

      // Stage prefabs are collected only when a stage entry exists and time remains on the craft.
      // Otherwise the list stays empty and no stage food is shown.
      CookingStageMessage stageMessage = CookingStageList.Instance.LoadById(secondaryItemId);
      if (stageMessage != null && CraftCellBehaviour.CraftTimeRemaining > 0)
      {

        if (stageMessage.PrefabNameStage1 != null && stageMessage.PrefabNameStage1.Length > 0)
        {
          _prefabNames.Add(stageMessage.PrefabNameStage1);
        }

        if (stageMessage.PrefabNameStage2 != null && stageMessage.PrefabNameStage2.Length > 0)
        {
          _prefabNames.Add(stageMessage.PrefabNameStage2);
        }

        if (stageMessage.PrefabNameStage3 != null && stageMessage.PrefabNameStage3.Length > 0)
        {
          _prefabNames.Add(stageMessage.PrefabNameStage3);
        }

        if (stageMessage.PrefabNameStage4 != null && stageMessage.PrefabNameStage4.Length > 0)
        {
          _prefabNames.Add(stageMessage.PrefabNameStage4);
        }
      }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      Cell.CellItemLoaded -= new Cell.CellCallback(OnCellItemLoaded);
      if (_food != null)
      {
        Destroy(_food);
        _food = null;
      }
      // Setting the name to null means a later entry, which resets it to empty, always loads its
      // first stage.
      _prefabName = null;
    }
  }
}
