using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.ErrorHandling;
using Belsavel.Events;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.Crafting {
  /// <summary>
  /// Harvests one cell's finished craft, leaving the product in the cell's secondaryItemId.
  /// </summary>
  public class HarvestCraftModel : IErrorTracker, IHarvestCraftModel {
    public delegate void CellHarvestCallback(ulong cellId, int craftId);

    /// <summary>
    /// An empty default so harvest can invoke it without a null check.
    /// </summary>
    public static CellHarvestCallback OnCellHarvested = (ulong cellId, int craftId) => {};


    protected ICellMessage _cellMessage;
    protected int _errorCode;


    public HarvestCraftModel(ulong cellId) {
      _cellMessage = SharedBoard.Instance.GetCellById(cellId);
    }


    protected int CraftId {
      get {
        return _cellMessage.BaseCell.craftId;
      }
    }


    protected ulong CellId {
      get {
        return _cellMessage.BaseCell.cellId;
      }
    }

    /// <summary>
    /// The key check comes first so that HarvestCraft can index CraftList safely.
    /// </summary>
    public virtual bool CanHarvestCraft() {
      if (!CraftList.Instance.ContainsKey(CraftId)) return false;

      if (!CanCellHarvestCraft()) return false;

      return true;
    }

    /// <summary>
    /// Maturity is not checked here, so any started craft can be harvested.
    /// </summary>
    protected virtual bool CanCellHarvestCraft() {
      if (!_cellMessage.BaseCell.IsReady()) return false;

      if (_cellMessage.BaseCell.craftId <= 0) return false;

      if (_cellMessage.BaseCell.secondaryItemId > 0) return false;

      if (_cellMessage.BaseCell.startTime <= 0L) return false;

      return true;
    }


    public virtual bool HarvestCraft() {
      if (!CanHarvestCraft()) {
        // -1 is the only error code set here; it is readable through ErrorCode().
        _errorCode = -1;
        return false;
      }

      ICraftMessage craft = CraftList.Instance[CraftId];

      int productItemId = craft.BaseCraft.product.itemId;

      HarvestCraftChangeEventMessage changeEvent = new HarvestCraftChangeEventMessage(CellId, productItemId);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
      // Callbacks fire before the cell is reset, so listeners still see the old CraftId and state.
      OnCellHarvested(CellId, CraftId);
      EventManager.BroadcastEvent(new HarvestCraftEvent(CraftId));

      // The product moves into secondaryItemId, which blocks a new craft until it is cleared.
      _cellMessage.BaseCell.startTime = 0L;
      _cellMessage.BaseCell.secondaryItemId = productItemId;
      _cellMessage.BaseCell.IsFertilized = false;

      // Runs before craftId is reset to 0, so its own CraftList lookup finds the craft.
      StoreProductIfNecessary();
      _cellMessage.BaseCell.craftId = 0;

      return true;
    }


    public virtual int ErrorCode() {
      return _errorCode;
    }


    protected virtual void StoreProductIfNecessary() {
      ICraftMessage craft = CraftList.Instance[CraftId];

      int productItemId = craft.BaseCraft.product.itemId;

      ICellBoardItemMessage cellBoardItem = CellBoardItemList.Instance.LoadById(productItemId);
      if (cellBoardItem == null) return;

      // Items that live on the board stay in the cell; others are cleared from it.
      if (cellBoardItem.CellBoardItem.IsOnBoardItem) return;

      _cellMessage.BaseCell.secondaryItemId = 0;

      throw new System.NotImplementedException("Missing Storing the item and sending a change event.");
    }
  }
}
