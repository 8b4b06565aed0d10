/*
 * Builds a category slot's shop item list from the slot's explicit item ids, or from its base
 * categories when it has none, and removes doors and loot. Slot 0 is the featured slot, which also
 * gets items unlocked at the user's level whose category appears in any slot. Lists are sorted
 * with featured items first, then unlocked items, then unlocked items by display order and locked
 * items by minimum level. Featured checks and index lookups rebuild these lists on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Market;

namespace Belsavel.Game
{
  public static class ShopItemListExtensions
  {
    /// <summary>
    /// Slot index of the featured slot, which GetFeaturedItems also reads.
    /// </summary>
    const int kFeaturedCategory = 0;

    /// <summary>
    /// OrderBy puts false before true. Example: featured unlocked A (order 5), unlocked B (order
    /// 2), locked C (min level 8) and locked D (min level 6) sort as A, B, D, C. Each IsFeatured
    /// key rebuilds slot 0's list.
    /// </summary>
    public static List<AppItemMessage> GetShopItemsForCategorySlot(this AppCategorySlotList slotList, int category)
    {
      List<AppItemMessage> itemList = GetItemsForCategorySlot(slotList, category);

      if (category == kFeaturedCategory)
      {
        // GetItemsForCategorySlot returns a fresh list, so adding to it changes no shared data.
        itemList.AddRange(GetAdditionalItemsUnlockedAtCurrentLevelList(itemList));
      }

      return itemList.OrderBy((appMsg) => { return appMsg.IsFeatured == false; })
                     .ThenBy((appMsg) => { return appMsg.IsUnlocked == false; })
                     .ThenBy((appMsg) => { return appMsg.IsUnlocked ? appMsg.DisplayOrder : appMsg.MinLevel; })
                     .ToList();
    }

    /// <summary>
    /// Contains matches by item id through AppItemMessage.Equals. The featured list checked here
    /// omits the items added for the current level.
    /// </summary>
    public static bool IsFeaturedItem(this AppCategorySlotList slotList, AppItemMessage itemMessage)
    {
      return GetFeaturedItems(slotList).Contains(itemMessage);
    }
      
    /// <summary>
    /// Returns a position in the fully sorted list, so it matches what GetShopItemsForCategorySlot
    /// shows, or -1 when the id is absent.
    /// </summary>
    public static int GetItemIndex(this AppCategorySlotList slotList, int category, int itemId)
    {
      var itemList = GetShopItemsForCategorySlot(slotList, category);
      var index = 0;
      foreach (var appItemMessage in itemList)
      {
        if (appItemMessage.ItemId == itemId)
          return index; 
        index += 1;
      }
      return -1;
    }

    private static List<AppItemMessage> GetFeaturedItems(this AppCategorySlotList slotList)
    {
      //Featured category is always at index 0
      return GetItemsForCategorySlot(slotList, kFeaturedCategory);
    }

    private static List<AppItemMessage> GetItemsForCategorySlot(this AppCategorySlotList slotList, int category)
    {
      AppItemList appItemList    = Singleton<AppItemList>.Instance;
      var itemList               = new List<AppItemMessage>();
      AppCategorySlotMessage appCategorySlotMessage = slotList[category];

      // A non-empty itemIds list takes precedence. Ids that LoadById resolves to null are dropped,
      // and a null or empty list falls back to the slot's categories.
      if (appCategorySlotMessage.itemIds != null && appCategorySlotMessage.itemIds.Count > 0)
      {
        foreach(var itemId in appCategorySlotMessage.itemIds)
        {
          var itemMsg = appItemList.LoadById(itemId);
          if (itemMsg != null)
          {
            itemList.Add(itemMsg);
          }
        }
      }
      else
      {
       itemList = appItemList.GetItemsForCategory(appCategorySlotMessage.BaseCategorySlot.category);
      }

      return FilterOutNonMarketItems(itemList);
    }

    private static List<AppItemMessage> GetAdditionalItemsUnlockedAtCurrentLevelList(IEnumerable<AppItemMessage> items)
    {
      var level = Singleton<UserInfo>.Instance.Level;
      // At level 1 or below, nothing is added.
      if (level <= 1)
      {
        return new List<AppItemMessage>();
      }

      // Keeps items already in the featured list from being added twice.
      var itemsAlreadyInFeature = new HashSet<int>();
      foreach (var item in items)
      {
        itemsAlreadyInFeature.Add(item.ItemId);
      }

      var allowedCategories = new HashSet<int>();
      foreach (var slot in Singleton<AppCategorySlotList>.Instance.CategorySlots)
      {
        foreach (var category in slot.BaseCategorySlot.category)
        {
          allowedCategories.Add(category);
        }
      }

      // Keeps only items whose board category appears in some slot's category array, and then
      // removes doors and loot.
      var fromLevel = Singleton<AppItemList>.Instance.GetItemsUnlockedForLevel(level);
      var filteredList = new List<AppItemMessage>();
      foreach (var item in fromLevel)
      {
        if (!itemsAlreadyInFeature.Contains(item.ItemId) && allowedCategories.Contains(item.CellBoardItem.category))
        {
          filteredList.Add(item);
        }
      }

      return FilterOutNonMarketItems(filteredList);
    }

    /// <summary>
    /// Drops items whose board item is a door or loot, and keeps the rest in their original order.
    /// </summary>
    private static List<AppItemMessage> FilterOutNonMarketItems(List<AppItemMessage> itemList)
    {
      var filteredList = new List<AppItemMessage>();
      foreach(var item in itemList)
      {
        if(item.CellBoardItem.IsDoor || item.CellBoardItem.IsLoot)
          continue;
        filteredList.Add(item);
      }
      return filteredList;
    }
  }
}
