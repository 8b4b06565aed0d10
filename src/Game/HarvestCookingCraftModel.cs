/*
 * Harvests finished cooking and mixing crafts. It checks that the cell is ready, resolves the
 * learned recipe and sends its product to one of two places, depending on the product's kind. A
 * recipe product goes to the next available counter, and an ingredient goes to board storage. A
 * failure at either place sets one of the two error codes that CookingCellBehaviour reads to pick
 * a dialog. On success it shows the rewards, unlocks a newly discovered recipe, broadcasts the
 * harvest events and clears the craft fields in the cell message.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Rewards;

namespace Belsavel.Game
{
  public class HarvestCookingCraftModel : HarvestCraftModel
  {
    public HarvestCookingCraftModel(ulong cellId) : base(cellId) { }

    /// <summary>
    /// The two harvest error codes are negative values: -2 when no counter can take the food and -3
    /// when board storage is full.
    /// </summary>
    public static int CANNOT_HARVEST_CRAFT_NO_COUNTER = -2;
    public static int CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE = -3;

    /// <summary>
    /// A harvest needs a ready cell, a positive craft id and a positive start time.
    /// </summary>
    protected override bool CanCellHarvestCraft()
    {
      if (!_cellMessage.BaseCell.IsReady())
      {
        return false;
      }

      if (_cellMessage.BaseCell.craftId <= 0)
      {
        return false;
      }

      if (_cellMessage.BaseCell.startTime <= 0)
      {
        return false;
      }

      return true;
    }

    public override bool HarvestCraft()
    {
      if (! CanHarvestCraft())
      {
        return false;
      }

      var recipe = DiscoveryManager.Instance.CraftLearnedByDiscovery(CraftId);
      if (recipe == null)
      {
        return false;
      }

      var productItemId = recipe.BaseCraft.product.itemId;
      var product = AppItemList.Instance[productItemId];

      if (product == null)
      {
        return false;
      }

      // Only the ingredient branch puts the item into the reward, with ApplyItemReward false
      // because the item is already stored. A recipe product goes to a counter and adds no item to
      // the reward. A product that is neither kind stores nothing, but the harvest still goes on.
      var earnedRewards = new RewardDescriptor();
      // CraftRecipes will yield recipes, and CraftIngredients will yield raw materials
      if (product.IsRecipe)
      {
        if (!HarvestCooking(productItemId, product.BaseItem.quantity))
        {
          return false;
        }
      }
      else if (product.IsIngredient)
      {
        if (!HarvestMixing(productItemId, product.BaseItem.quantity))
        {
          return false;
        }

        earnedRewards.ItemId = productItemId;
        earnedRewards.ItemQuantity = product.BaseItem.quantity;
        earnedRewards.ApplyItemReward = false;
      }

      if (recipe.BaseCraft.product.xp > 0)
      {
        earnedRewards.Experience = recipe.BaseCraft.product.xp;
      }

      InteractiveRewardManager.Instance.Show(earnedRewards, CellRegistry.Instance.GetCellById(CellId).gameObject);

      if (OnCellHarvested != null)
      {
        OnCellHarvested(CellId, CraftId);
      }

      // A discovery craft unlocks its recipe the first time it is harvested. The check for an
      // already known recipe stops the unlock and the DiscoveryEvent from repeating on later
      // harvests.
      if (DiscoveryManager.Instance.IsDiscoveryCraft(CraftId) &&
        !DiscoveryManager.Instance.IsKnownRecipe(recipe.BaseCraft.craftId))
      {
        DiscoveryManager.Instance.UnlockCraft(recipe.BaseCraft.craftId);
        EventManager.BroadcastEvent(new DiscoveryEvent(CraftId));
      }

      EventManager.BroadcastEvent(new HarvestCraftEvent(CraftId));
      EventManager.BroadcastEvent(new HarvestCraftWithItemIdEvent(_cellMessage.BaseCell.itemId));

      // Reset craft related variables
      //
      _cellMessage.BaseCell.craftId = 0;
      _cellMessage.BaseCell.startTime = 0;
      _cellMessage.BaseCell.secondaryItemId = 0;
      _cellMessage.BaseCell.IsFertilized = false;

      return true;
    }

    /// <summary>
    /// Returns false and sets the no-counter code when no counter is free for this product.
    /// Otherwise it records a change event that names the counter's cell, then hands the counter
    /// the quantity of food.
    /// </summary>
    bool HarvestCooking(int productItemId, int quantity)
    {
      var counter = CookingProductManager.Instance.NextAvalableCounter(productItemId);
      if (counter == null)
      {
        _errorCode = CANNOT_HARVEST_CRAFT_NO_COUNTER;
        return false;
      }

      var harvestCooking = new HarvestCookingCraftChangeEventMessage(CellId, productItemId, counter.CellId);
      ChangeEventController.Instance.AddChangeEvent(harvestCooking);

      counter.CollectFood(productItemId, quantity, 0);

      return true;
    }

    /// <summary>
    /// Returns false and sets the no-storage code when board storage refuses the items. Otherwise
    /// it records the change event and broadcasts the ingredient collection.
    /// </summary>
    bool HarvestMixing(int productItemId, int quantity)
    {
      var boardStorage = BoardStorageManager.Instance;

      if (! boardStorage.StoreBoardItem(productItemId, quantity, true))
      {
        _errorCode = CANNOT_HARVEST_CRAFT_INGREDIENT_NO_STORAGE;
        return false;
      }

      var harvestCraft = new HarvestIngredientCraftChangeEventMessage(CellId, string.Empty);
      ChangeEventController.Instance.AddChangeEvent(harvestCraft);

      // adding ingredients to the stock need to broadcast an event
      // to record the quest, harvest event should be generated when claiming the stock
      EventManager.BroadcastEvent(new CollectIngredientEvent(productItemId));

      return true;
    }
  }
}
