using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.ErrorHandling;
using Belsavel.Events;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.Crafting {
  /// <summary>
  /// Harvests one cell's finished craft, leaving the product in the cell's secondaryItemId, or in
  /// storage when it is kept there.
  /// </summary>
  public class HarvestCraftModel : IErrorTracker, IHarvestCraftModel {
    public delegate void CellHarvestCallback(ulong cellId, int craftId);

    /// <summary>
    /// An empty default so harvest can invoke it without a null check.
    /// </summary>
    public static CellHarvestCallback OnCellHarvested = (ulong cellId, int craftId) => {};

    /// <summary>
    /// The error code when storage has no room for the product.
    /// </summary>
    public static int CANNOT_HARVEST_CRAFT_NO_STORAGE = -3;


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
        // -1, or CANNOT_HARVEST_CRAFT_NO_STORAGE below; readable through ErrorCode().
        _errorCode = -1;
        return false;
      }

      ICraftMessage craft = CraftList.Instance[CraftId];

      int productItemId = craft.BaseCraft.product.itemId;

      // The product moves into secondaryItemId, which blocks a new craft until it is cleared; a
      // product kept in storage goes there first, and with no room the craft stays as it was.
      _cellMessage.BaseCell.secondaryItemId = productItemId;
      if (!StoreProductIfNecessary()) {
        _errorCode = CANNOT_HARVEST_CRAFT_NO_STORAGE;
        return false;
      }

      HarvestCraftChangeEventMessage changeEvent = new HarvestCraftChangeEventMessage(CellId, productItemId);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
      // Callbacks fire before the cell is reset, so listeners still see the old CraftId and start time.
      OnCellHarvested(CellId, CraftId);
      EventManager.BroadcastEvent(new HarvestCraftEvent(CraftId));

      _cellMessage.BaseCell.startTime = 0L;
      _cellMessage.BaseCell.IsFertilized = false;
      _cellMessage.BaseCell.craftId = 0;

      return true;
    }


    public virtual int ErrorCode() {
      return _errorCode;
    }


    /// <summary>
    /// False when the product is kept in storage and storage has no room for it.
    /// </summary>
    protected virtual bool StoreProductIfNecessary() {
      ICraftMessage craft = CraftList.Instance[CraftId];

      int productItemId = craft.BaseCraft.product.itemId;

      ICellBoardItemMessage cellBoardItem = CellBoardItemList.Instance.LoadById(productItemId);
      if (cellBoardItem == null) return true;

      // Items that live on the board stay in the cell; others are cleared from it and stored.
      if (cellBoardItem.CellBoardItem.IsOnBoardItem) return true;

      _cellMessage.BaseCell.secondaryItemId = 0;

      if (!BoardStorageManager.Instance.StoreBoardItem(productItemId, craft.BaseCraft.product.quantity, true)) return false;

      EventManager.BroadcastEvent(new CollectIngredientEvent(productItemId));
      return true;
    }
  }
}
