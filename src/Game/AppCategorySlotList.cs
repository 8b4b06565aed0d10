/*
 * Maps an item id to the key of the category slot that holds it. It first checks each slot's
 * explicit item-id list, then matches the item's category id against each slot's category array.
 * Both searches walk Data.data in its enumeration order, return the first matching key, and return
 * -1 when nothing matches.
 */
using System;
using System.Collections.Generic;

using Belsavel.Core;
using Belsavel.Market;



namespace Belsavel.Game
{
  public class AppCategorySlotList : BaseCategorySlotList<AppCategorySlotMessage, AppCategorySlotList>
  {
    /// <summary>
    /// Skips slots whose itemIds is null and returns the key of the first slot whose list contains
    /// the id.
    /// </summary>
    private int GetCategorySlotIndexFromSlotList(int itemId)
    {
      foreach (var pair in Data.data)
      {
        var appCategorySlot = (AppCategorySlotMessage)pair.Value;
        if (appCategorySlot.itemIds != null && appCategorySlot.itemIds.Contains(itemId))
        {
          return pair.Key;
        }
      }
      return -1;
    }

    private int GetCategorySlotIndexFromItemList(int itemId)
    {
      // A category id of -1 from AppItemList skips the scan and yields -1.
      int itemCategoryId = Singleton<AppItemList>.Instance.GetCategoryIdForItemId(itemId);

      if (itemCategoryId != -1)
      {
        foreach (KeyValuePair<int, object> pair in Data.data)
        {
          var appCategorySlot = (AppCategorySlotMessage)pair.Value;
          if (appCategorySlot.BaseCategorySlot.category != null && Array.IndexOf(appCategorySlot.BaseCategorySlot.category, itemCategoryId) >= 0)
          {
            return pair.Key;
          }
        }
      }
      return -1;
    }
      
    /// <summary>
    /// An explicit listing wins over a category match. For example, an item listed in slot 3 but
    /// with a category in slot 1 resolves to 3. Returns -1 when Data is null.
    /// </summary>
    public int GetCategorySlotIndexForItemId(int itemId)
    {
      if (Data == null) { return -1; }

      int slotIndex = GetCategorySlotIndexFromSlotList(itemId);
      if (slotIndex != -1) { return slotIndex; }

      return GetCategorySlotIndexFromItemList(itemId);
    }
  }
}
