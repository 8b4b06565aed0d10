/*
 * Holds the rules and state changes for crafts on cooking and mixing cells, on top of the shared
 * CraftModel. Each incoming craft id is resolved through DiscoveryManager.CraftLearnedByDiscovery
 * to a recipe. The checks on the product and appliance, the parts check and the parts consumption
 * all use that recipe's base craft, not the id passed in. Starting a craft records the recipe
 * product as the cell's secondary item. Fertilizing is allowed only on a ready, in-progress cell.
 * Its cost is free below a time threshold and prorated above it.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Game.ChangeEvents;
using Belsavel.UI;

namespace Belsavel.Game
{
  public class CookingCraftModel : CraftModel
  {
    public CookingCraftModel(ulong cellId) : base(cellId) { }

    /// <summary>
    /// Returns an empty string when the craft list has no entry for the id, so callers such as
    /// notifications never get null.
    /// </summary>
    public string GetCraftName(int craftId)
    {
      if (AppCraftList.Instance.ContainsKey(craftId))
      {
        return AppCraftList.Instance[craftId].Name;
      }

      return string.Empty;
    }

    /// <summary>
    /// Beyond the base checks, the craft must either be a discovery craft or a recipe the player
    /// already knows.
    /// </summary>
    protected override bool CanStartCraft(int craftId)
    {
      if (!base.CanStartCraft(craftId))
      {
        return false;
      }

      // Test the recipe against the discovery.
      if (!DiscoveryManager.Instance.IsDiscoveryCraft(craftId) && !DiscoveryManager.Instance.IsKnownRecipe(craftId))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Rejects the craft unless the learned recipe's product is a known item with an appliance
    /// entry of the same ApplianceType as this cell. For example, a recipe whose product belongs to
    /// the mixer is refused on a stove cell.
    /// </summary>
    protected override bool CanCellStartCraft(int craftId)
    {
      if (!base.CanCellStartCraft(craftId))
      {
        return false;
      }

      var recipe = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
      var itemList = AppItemList.Instance;
      var itemId = recipe.BaseCraft.product.itemId;
      if (!itemList.ContainsKey(itemId))
      {
        return false;
      }

      var product = itemList[itemId];
      if (product.ApplianceItem == null)
      {
        return false;
      }

      if (product.ApplianceItem.ApplianceType != ApplianceType)
      {
        return false;
      }

      return true;
    }

    protected override bool IsCraftUnlocked(int craftId)
    {
      // discovery is checked before harvest
      return true;
    }

    /// <summary>
    /// After the base start succeeds, the product item id of the learned recipe is written into the
    /// cell message as the secondary item, which the cell behaviour then passes to the animator.
    /// </summary>
    public override bool StartCraft(int craftId)
    {
      if (!base.StartCraft(craftId))
      {
        return false;
      }

      LastHarvestingTime = TimeUtils.Now;
      Stock = 1;

      var recipe = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
      _cellMessage.BaseCell.secondaryItemId = recipe.BaseCraft.product.itemId;
      PreparationState = 0;

      return true;
    }

    protected override bool HasAllPartsForCraft(int craftId)
    {
      var recipe = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
      return base.HasAllPartsForCraft(recipe.BaseCraft.craftId);
    }

    protected override void ConsumePartsForCraft(int craftId)
    {
      var recipe = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
      base.ConsumePartsForCraft(recipe.BaseCraft.craftId);
    }

    protected override void SendChangeEventForCraft(int craftId, ulong cellId)
    {
      var changeEvent = new StartCookingCraftChangeEventMessage(craftId, cellId);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
    }

    protected override void TrackQuestForCraft(int craftId, ulong cellId)
    {
      // No quests tracking yet
    }

    protected override void SendFertilizeChangeEvent()
    {
      var changeEvent = new FertilizeCookingCraftChangeEventMessage(_cellMessage.BaseCell.cellId, FertilizeCost);
      ChangeEventController.Instance.AddChangeEvent(changeEvent);
    }

    /// <summary>
    /// Requires IsReady() to be true, a positive craft id, secondary item id and start time, a
    /// loaded craft message, no earlier fertilize, and time still left on the craft. Failing any
    /// one of these returns false.
    /// </summary>
    protected override bool CanCellBeFertilized()
    {
      // A crafting cell can be fertilized iff it is crafting, not ready and not already fertilized
      if (!_cellMessage.BaseCell.IsReady()) // state is not CookingInProgress
      {
        return false;
      }

      if (_cellMessage.BaseCell.craftId <= 0)
      {
        return false;
      }

      if (_cellMessage.BaseCell.secondaryItemId <= 0)
      {
        return false;
      }

      if (_cellMessage.BaseCell.startTime <= 0)
      {
        return false;
      }

      if (CraftMessage == null)
      {
        return false;
      }

      if (_cellMessage.BaseCell.IsFertilized || CraftTimeRemaining <= 0)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Costs nothing while the remaining time is under FreeFertilizeThreshold. Above it, the base
    /// cost times Stock is prorated by maturity and remaining time. Stock always reads 1, so the
    /// multiplier has no effect.
    /// </summary>
    public override int FertilizeCost
    {
      get
      {
        if (CraftTimeRemaining < FreeFertilizeThreshold)
        {
          return 0;
        }

        var cost = base.FertilizeCost * Stock;
        return CellBoardUtils.ProratedFertilizeCost(CraftMaturity, cost, CraftTimeRemaining, 1);
      }
    }

    /// <summary>
    /// Stock always reads 1, so this equals the base maturity.
    /// </summary>
    public override int CraftMaturity
    {
      get
      {
        return base.CraftMaturity * Stock;
      }
    }

    /// <summary>
    /// Derived from the cell's own item id, the appliance placed on the cell. It is None when that
    /// item is missing from the item list or has no appliance entry.
    /// </summary>
    public ApplianceType ApplianceType
    {
      get {
        var productItemId = _cellMessage.BaseCell.itemId;
        var itemList = AppItemList.Instance;

        if (!itemList.ContainsKey(productItemId))
        {
          return global::Belsavel.Game.ApplianceType.None;
        }

        var product = itemList[productItemId];
        if (product.ApplianceItem == null)
        {
          return global::Belsavel.Game.ApplianceType.None;
        }

        return product.ApplianceItem.ApplianceType;
      }

    }

    // eliminate warnings for unused properties
    public long LastHarvestingTime
    {
      // The getter always returns 0 and the setter discards the value, so the assignment in
      // StartCraft has no effect.
      get { return 0; } set {}
    }

    public int Stock
    {
      // Always reads 1 and ignores writes, which keeps FertilizeCost and CraftMaturity at their
      // base values.
      get { return 1; } set {}
    }

    public int PreparationState
    {
      get {return 0;} set {}
    }


    public int FreeFertilizeThreshold {
      get { return AppConstants.Instance.FreeFertilizeThreshold; }
    }

  }
}
