/*
 * Starts and fertilizes the craft on one board cell, fetched from the shared board by the
 * constructor. Each action runs a chain of checks, most of them virtual, before it spends currency
 * (and, for a new craft, removes its parts from storage), queues a change event and updates the
 * cell's craftId, startTime or fertilized flag. The craft data for the cell's current craft is
 * loaded lazily and cached, and the timing values come from the cell's start time and the craft's
 * maturity.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Core.ChangeEvents;
using Belsavel.Shop;
using UnityEngine;

namespace Belsavel.Crafting {
  public class CraftModel : ICraftModel {
    public delegate void CellCraftStartCallback(ulong cellId, int craftId);

    /// <summary>
    /// Starts as an empty lambda so StartCraft can invoke it without a null check; listeners are
    /// added with +=.
    /// </summary>
    public static CellCraftStartCallback OnCellCraftStarted = (ulong cellId, int craftId) => {};


    protected ICellMessage _cellMessage;
    /// <summary>
    /// Cache behind CraftMessage for the cell's current craft; cleared when StartCraft changes
    /// craftId.
    /// </summary>
    protected ICraftMessage _craftMessage;


    public CraftModel(ulong cellId) {
      _cellMessage = SharedBoard.Instance.GetCellById(cellId);
    }


    protected ulong CellId {
      get {
        return _cellMessage.BaseCell.cellId;
      }
    }


    protected virtual bool CanStartCraft(int craftId) {
      CraftList craftList = CraftList.Instance;

      if (!craftList.ContainsKey(craftId)) return false;

      if (!CanCellStartCraft(craftId)) return false;

      if (!HasAllPartsForCraft(craftId)) return false;

      // Refuses only when the level is too low and the craft is also not unlocked; IsCraftUnlocked
      // returns true in this class, so the level check refuses nothing unless a subclass overrides
      // it.
      if (!IsLevelHighEnoughForCraft(craftId) && !IsCraftUnlocked(craftId)) return false;

      if (!CanAffordCraft(craftId)) return false;

      return true;
    }


    protected virtual bool CanCellStartCraft(int craftId) {
      if (!_cellMessage.BaseCell.IsReady()) return false;

      // A running craft (craftId above zero) or an unharvested product in secondaryItemId blocks a
      // new one.
      if (_cellMessage.BaseCell.craftId > 0) return false;

      if (_cellMessage.BaseCell.secondaryItemId > 0) return false;

      return true;
    }


    protected virtual bool HasAllPartsForCraft(int craftId) {
      ICraftMessage craft = CraftList.Instance[craftId];

      // Each part is checked against storage on its own; one short item refuses the whole craft.
      foreach (CraftPartMessage part in craft.BaseCraft.parts) {
        if (!BoardStorageManager.Instance.HasItem(part.itemId, part.quantity)) {
          return false;
        }
      }

      return true;
    }


    protected virtual bool IsLevelHighEnoughForCraft(int craftId) {
      ICraftMessage craft = CraftList.Instance[craftId];
      return (UserInfo.Instance.Level >= craft.BaseCraft.minLevel);
    }


    protected virtual bool IsCraftUnlocked(int craftId) {
      return true;
    }


    protected virtual bool CanAffordCraft(int craftId) {
      ICraftMessage craft = CraftList.Instance[craftId];

      if (!CurrencyManager.Instance.CheckIfUserCanAfford(craft.BaseCraft.cost, CurrencyManager.CurrencyType.CASH)) {
        return false;
      }

      if (!CurrencyManager.Instance.CheckIfUserCanAfford(craft.BaseCraft.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS)) {
        return false;
      }

      return true;
    }


    public virtual bool StartCraft(int craftId) {
      if (!CanStartCraft(craftId)) return false;

      // Runs only after every check has passed; currency is spent and parts are removed from
      // storage before the cell is marked as crafting.
      ChargeForCraft(craftId);
      ConsumePartsForCraft(craftId);
      SendChangeEventForCraft(craftId, CellId);
      TrackQuestForCraft(craftId, CellId);

      _cellMessage.BaseCell.startTime = TimeUtils.Now;
      _cellMessage.BaseCell.craftId = craftId;
      // Drops the cached craft so CraftMessage reloads it for the new craftId.
      _craftMessage = null;

      EventManager.BroadcastEvent(new StartCraftEvent(craftId));
      EventManager.BroadcastEvent(new StartCraftWithItemIdEvent(_cellMessage.BaseCell.itemId));
      
      OnCellCraftStarted(_cellMessage.BaseCell.cellId, craftId);

      return true;
    }


    protected virtual void ChargeForCraft(int craftId) {
      ICraftMessage craft = CraftList.Instance[craftId];
      CurrencyManager.Instance.SpendCurrency(craft.BaseCraft.cost, CurrencyManager.CurrencyType.CASH);
      CurrencyManager.Instance.SpendCurrency(craft.BaseCraft.favorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
    }


    protected virtual void ConsumePartsForCraft(int craftId) {
      ICraftMessage craft = CraftList.Instance[craftId];

      foreach (CraftPartMessage part in craft.BaseCraft.parts) {
        BoardStorageManager.Instance.UnstoreItem(part.itemId, part.quantity);
      }
    }


    protected virtual void SendChangeEventForCraft(int craftId, ulong cellId) {
      StartCraftChangeEventMessage changeEvent = new StartCraftChangeEventMessage(craftId, cellId);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
    }


    protected virtual void TrackQuestForCraft(int craftId, ulong cellId) {
    }


    public virtual bool Fertilize() {
      if (!CanFertilize()) return false;

      // The order is change event, then favor-point spend, then the flag; the cost comes from the
      // cached craft for the cell's current craftId.
      SendFertilizeChangeEvent();
      CurrencyManager.Instance.SpendCurrency(FertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS);

      _cellMessage.BaseCell.IsFertilized = true;
      return true;
    }


    protected bool CanFertilize() {
      if (!CanCellBeFertilized()) {
        return false;
      }

      if (!CurrencyManager.Instance.CheckIfUserCanAfford(FertilizeCost, CurrencyManager.CurrencyType.FAVORPOINTS)) {
        return false;
      }

      return true;
    }


    protected virtual bool CanCellBeFertilized() {
      if (!_cellMessage.BaseCell.IsReady()) {
        return false;
      }

      // Needs a running craft with a recorded start and no product waiting in secondaryItemId.
      if (_cellMessage.BaseCell.craftId <= 0) {
        return false;
      }

      if (_cellMessage.BaseCell.startTime <= 0L) {
        return false;
      }

      if (_cellMessage.BaseCell.secondaryItemId > 0) {
        return false;
      }

      // Checked before the indexer, so the indexer is only used for ids present in the list.
      if (!CraftList.Instance.ContainsKey(_cellMessage.BaseCell.craftId)) {
        return false;
      }

      ICraftMessage craft = CraftList.Instance[_cellMessage.BaseCell.craftId];
      // Allowed only when the craft is unfertilized, costs something to fertilize and still has
      // time left. For example, fertilizeCost 5 with 30 seconds remaining passes, while the
      // same craft with 0 seconds remaining is refused.
      if (!((!_cellMessage.BaseCell.IsFertilized && craft.BaseCraft.fertilizeCost > 0) && CraftTimeRemaining > 0)) {
        return false;
      }

      return true;
    }


    protected virtual void SendFertilizeChangeEvent() {
      FertilizeCraftChangeEventMessage changeEvent = new FertilizeCraftChangeEventMessage(_cellMessage.BaseCell.cellId);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
    }


    protected ICraftMessage CraftMessage {
      get {
        if (_craftMessage == null) {
          // Loads on first use; an id missing from the list leaves it null, so the next read tries
          // again.
          _craftMessage = CraftList.Instance.LoadById(_cellMessage.BaseCell.craftId);
        }
        return _craftMessage;
      }
    }


    public virtual int FertilizeCost {
      get {
        // Zero when the cell's craft id is not in the list.
        if (CraftMessage == null) {
          return 0;
        } else {
          return CraftMessage.BaseCraft.fertilizeCost;
        }
      }
    }


    public virtual int CraftMaturity {
      get {
        if (CraftMessage == null) {
          return 0;
        } else {
          return CraftMessage.BaseCraft.maturity;
        }
      }
    }
    
    public int CraftTimeElapsed {
      get {
        // A start time of zero means no craft is running, so nothing has elapsed.
        if (_cellMessage.BaseCell.startTime == 0L) {
          return 0;
        } else {
          // Now minus the start time, truncated to int; e.g. start 1000 and now 1100 give 100.
          return (int)(TimeUtils.Now - _cellMessage.BaseCell.startTime);
        }
      }
    }
    /// <summary>
    /// Clamped at zero: maturity 300 with 100 elapsed leaves 200, and with 400 elapsed leaves 0
    /// rather than -100.
    /// </summary>
    public int CraftTimeRemaining {
      get {
        return Mathf.Max(0, CraftMaturity - CraftTimeElapsed);
      }
    }
  }
}
