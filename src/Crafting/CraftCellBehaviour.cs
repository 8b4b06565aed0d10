using System;

using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Crafting {
  /// <summary>
  /// The crafting side of an appliance cell (oven, mixer, garden): it starts, speeds up and
  /// harvests the cell's craft through its craft and harvest models, and plays the cell's craft
  /// state machine (AnimatorControllerName, with CraftStateMachineBehaviour states) from the
  /// parameters CraftId, SecondaryItemId and CraftMaturityReached. CraftMaturityReached is set once
  /// the running craft has no time left (a sped-up craft has none).
  /// </summary>
  [RequireComponent(typeof(Cell))]
  public class CraftCellBehaviour : MonoBehaviour, ISelectionSubscriber {
    protected const string kCraftId = "CraftId";
    protected const string kSecondaryItemId = "SecondaryItemId";
    protected const string kCraftMaturityReached = "CraftMaturityReached";

    /// <summary>
    /// Raised when the player selects the cell; the ready-to-harvest state listens to it.
    /// </summary>
    public event Action OnSelected = delegate {};

    protected Cell _cell;
    protected Animator _animator;

    ICraftModel _craftModel;
    IHarvestCraftModel _harvestModel;

    protected virtual string AnimatorControllerName {
      get { return "CraftStateMachine"; }
    }

    protected virtual ICraftModel LoadCraftModel(ulong cellId) {
      return new CraftModel(cellId);
    }

    protected virtual IHarvestCraftModel LoadHarvestCraftModel(ulong cellId) {
      return new HarvestCraftModel(cellId);
    }

    protected virtual void Awake() {
      _cell = GetComponent<Cell>();
    }

    protected virtual void Start() {
      _animator = gameObject.GetOrAddComponent<Animator>();
      // Each cell gets its own copy of the controller, so its states are its own.
      _animator.runtimeAnimatorController = Instantiate(Resources.Load<RuntimeAnimatorController>(AnimatorControllerName));
      foreach (CraftStateMachineBehaviour state in _animator.GetBehaviours<CraftStateMachineBehaviour>()) {
        state.CraftCellBehaviour = this;
      }
      _animator.SetInteger(kSecondaryItemId, SecondaryItemId);
      _animator.SetInteger(kCraftId, CellMessage.BaseCell.craftId);
    }

    protected virtual void OnDestroy() {
      gameObject.RemoveComponent<Animator>();
    }

    void Update() {
      if (_animator != null && IsCrafting() && CraftTimeRemaining <= 0) {
        _animator.SetBool(kCraftMaturityReached, true);
      }
    }

    public ICellMessage CellMessage {
      get { return _cell.CellInfo; }
    }

    public ICraftModel CraftModel {
      get {
        if (_craftModel == null) {
          _craftModel = LoadCraftModel(_cell.CellId);
        }
        return _craftModel;
      }
    }

    public IHarvestCraftModel HarvestModel {
      get {
        if (_harvestModel == null) {
          _harvestModel = LoadHarvestCraftModel(_cell.CellId);
        }
        return _harvestModel;
      }
    }

    /// <summary>
    /// A craft is running (or done and not yet harvested).
    /// </summary>
    public bool IsCrafting() {
      return CellMessage.BaseCell.craftId > 0 && CellMessage.BaseCell.startTime > 0;
    }

    public int SecondaryItemId {
      get { return CellMessage.BaseCell.secondaryItemId; }
    }

    public int FertilizeCost {
      get { return CraftModel.FertilizeCost; }
    }

    public int CraftMaturity {
      get { return CraftModel.CraftMaturity; }
    }

    public int CraftTimeElapsed {
      get { return CraftModel.CraftTimeElapsed; }
    }

    /// <summary>
    /// Seconds left of the running craft; none once it has been sped up.
    /// </summary>
    public int CraftTimeRemaining {
      get { return CellMessage.BaseCell.IsFertilized ? 0 : CraftModel.CraftTimeRemaining; }
    }

    public virtual bool StartCraft(int craftId) {
      if (!CraftModel.StartCraft(craftId)) {
        return false;
      }
      _animator.SetBool(kCraftMaturityReached, false);
      _animator.SetInteger(kCraftId, craftId);
      return true;
    }

    public virtual bool Fertilize() {
      return CraftModel.Fertilize();
    }

    public virtual bool HarvestCraft() {
      if (!HarvestModel.HarvestCraft()) {
        return false;
      }
      _animator.SetBool(kCraftMaturityReached, false);
      _animator.SetInteger(kCraftId, 0);
      return true;
    }

    #region ISelectionSubscriber
    public void OnManagedSelection() {
      OnSelected();
    }

    public void OnManagedDeselection() {
    }

    public bool IsActive() {
      return isActiveAndEnabled;
    }
    #endregion
  }
}
