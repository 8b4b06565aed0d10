/*
 * Protobuf item record built from a base item and a board item, plus optional appliance,
 * ingredient, grocer and part sub-messages, unlock costs, display order and per-level limits. Type
 * flags test which sub-message is present or compare the board item's category. Store and new-item
 * flags combine these with the user's level and seen flags. The limit methods read their rules
 * from the item that ItemUpgradeManager.BaseItem returns for this item's id, not from this item,
 * and compare them with counts in storage and on the shared board. Equality and hashing use only
 * the item id.
 */
using ProtoBuf;

using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.Items;


namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class AppItemMessage : ProtobufMessage,
                           ICellBoardItemMessage,
                           IItemMessage
  {
    [ProtoMember((int) AppItemField.kBaseItem, Name = @"baseItem")]
    [SerializeField]
    private ItemMessage                _baseItem       = null;
    public ItemMessage BaseItem { get { return _baseItem; } }

    [ProtoMember((int) AppItemField.kCellboardItem, Name = @"cellboardItem")]
    [SerializeField]
    private CellBoardItemMessage       _cellboardItem  = null;
    public CellBoardItemMessage CellBoardItem { get { return _cellboardItem; } }

    [ProtoMember((int)AppItemField.kApplianceItem, Name = @"applianceItem")]
    [SerializeField]
    private ApplianceItemMessage _applianceItem = null;
    public ApplianceItemMessage ApplianceItem { get { return _applianceItem; } }

    [ProtoMember((int)AppItemField.kIngredientItem, Name = @"ingredientItem")]
    [SerializeField]
    private IngredientItemMessage _ingredientItem = null;
    public IngredientItemMessage IngredientItem { get { return _ingredientItem; } }

    [ProtoMember((int)AppItemField.kGrocerItem, Name = @"grocerItem")]
    [SerializeField]
    private GrocerItemMessage _grocerItem = null;
    public GrocerItemMessage GrocerItem { get { return _grocerItem; } }

    [ProtoMember((int)AppItemField.kUnlockCost, Name = @"unlockCost")]
    private int _unlockCost = 0;
    public int UnlockCost { get { return _unlockCost; } }

    [ProtoMember((int)AppItemField.kUnlockFavorCost, Name = @"unlockFavorCost")]
    private int _unlockFavorCost = 0;
    public int UnlockFavorCost { get { return _unlockFavorCost; } }

    // key: level, value: limit up to level above
    [ProtoMember((int)AppItemField.kItemLimits)]
    public IntToIntDictionaryMessage      itemLimits       = null;

    [ProtoMember((int)AppItemField.kPartItem, Name = @"partItem")]
    private PartItemMessage _partItem   = null;
    public PartItemMessage PartItem { get { return _partItem; } }

    [ProtoMember((int)AppItemField.kUnlockFoodCost, Name = @"unlockFoodCost")]
    private int _unlockFoodCost = 0;
    public int UnlockFoodCost { get { return _unlockFoodCost; } }

    [ProtoMember((int)AppItemField.kDisplayOrder, Name = @"displayOrder")]
    private int _displayOrder = 0;
    public int DisplayOrder { get { return _displayOrder; } } 
    public int MinLevel { get { return CellBoardItem.minLevel; } }
    public int ItemId { get { return BaseItem.itemId; } }
    public bool IsAppliance { get { return ApplianceItem != null; } }
    public bool IsGrocerItem { get {return this.GrocerItem != null;} }
    /// <summary>
    /// This and the other category checks dereference CellBoardItem, so they need it to be set.
    /// </summary>
    public bool IsCustomer { get { return ( CellBoardItem.category == (int) ShopCategory.Customer); } }
    public bool IsOnSale { get { return CellBoardItem.IsOnSale; } }
    public int PresaleCost { get { return CellBoardItem.presaleCost; } }
    public bool IsRecipe { get { return (CellBoardItem.category == (int)Category.Recipe); } }
    public bool IsConstructablePart { get { return (CellBoardItem.category == (int) ShopCategory.ConstructablePart); } }
    public bool IsIngredient { get { return IngredientItem != null; } }

    public bool HasSeen { get { return SeenFlagManager.HasSeen(BaseItem.itemId.ToString(), SeenFlagType.Item); } }
    /// <summary>
    /// Items with a minimum level of 0 or 1 count as default, and IsNewInStore never reports them.
    /// </summary>
    public bool IsDefault { get { return MinLevel <= 1; } }
    /// <summary>
    /// A store item is anything that is not a recipe, ingredient, grocer item, customer or
    /// constructable part, and that has a board item.
    /// </summary>
    public bool IsStoreItem {
      get {
        return ( (!IsRecipe) && 
                 (!IsIngredient) &&
                 (!IsGrocerItem) &&
                 (!IsCustomer) &&
                 (!IsConstructablePart) &&
                 (CellBoardItem != null) );
      }
    }
    /// <summary>
    /// True only for non-default items that are unlocked but not yet marked seen.
    /// ShopCategoryItemView counts items for its badge with the same rule.
    /// </summary>
    public bool IsNewInStore { get { return (!IsDefault) && IsUnlocked && (!HasSeen); } }
    /// <summary>
    /// Each call rebuilds the featured slot's item list through the ShopItemListExtensions
    /// extension method.
    /// </summary>
    public bool IsFeatured { get { return Singleton<AppCategorySlotList>.Instance.IsFeaturedItem(this); } }
    /// <summary>
    /// Grocer types are compared for exact equality here. Ingredient masks, by contrast, are tested
    /// bitwise in IsIngredientForGrocer.
    /// </summary>
    public bool IsGrocerItemOfType(int grocerType) { return IsGrocerItem && this.GrocerItem.GrocerType == grocerType; }

    public bool IsApplianceItemOfType(int applianceType) { return IsAppliance && (int)ApplianceItem.ApplianceType == applianceType; }

    public static AppItemMessage LoadById(int itemId) { return Singleton<AppItemList>.Instance.LoadById(itemId); }

    public bool IsIngredientForGrocer(int grocerType)
    {
      // grocerType acts as a bit mask. For example, a mask of 6 with grocerType 2 gives 6 & 2 = 2,
      // which is greater than 0, so the result is true. A mask of 0 never matches.
      return (IngredientItem != null && (IngredientItem.IngredientTypeMask & grocerType) > 0);
    }

    /// <summary>
    /// Starts from the base item's maxAllowed and raises it to the largest limit among rules whose
    /// level is at or below userLevel. Rules never lower the limit. Example: maxAllowed 2 with
    /// rules {3:4, 5:6} gives 2 at level 2, 4 at level 4 and 6 at level 7. With no rules at all, a
    /// maxAllowed of 0 becomes int.MaxValue, meaning no limit.
    /// </summary>
    public int LimitForLevel(int userLevel)
    {
      var baseItem = (AppItemMessage)Singleton<ItemUpgradeManager>.Instance.BaseItem(this.BaseItem.itemId);
      var baseLimit = baseItem.CellBoardItem.maxAllowed;

      if (baseItem.itemLimits != null)
      {
        foreach (var limitRule in baseItem.itemLimits.data)
        {
          if (userLevel >= limitRule.Key)
          {
            baseLimit = Mathf.Max(baseLimit, limitRule.Value);
          }
        }
      }
      else if (baseLimit == 0)
      {
        baseLimit = int.MaxValue;
      }

      return baseLimit;
    }

    /// <summary>
    /// Returns MinLevel while the user is below it. Otherwise returns the lowest rule level above
    /// the user's level whose limit exceeds the current limit, or int.MaxValue if there is none.
    /// Example: at level 4 with current limit 4 and rules {5:4, 7:6}, the result is 7, because
    /// level 5 does not raise the limit.
    /// </summary>
    public int NextLevelForLimitChange()
    {
      var userLevel = Singleton<UserInfo>.Instance.Level;
      if (userLevel < MinLevel)
      {
        return MinLevel;
      }

      var nextLevelForLimitIncrease = int.MaxValue;
      var baseItem = (AppItemMessage)Singleton<ItemUpgradeManager>.Instance.BaseItem(this.BaseItem.itemId);
      if (baseItem.itemLimits != null)
      {
        int currentLimit = LimitForLevel(userLevel);

        foreach (var limitRule in baseItem.itemLimits.data)
        {
          if (limitRule.Key <= userLevel) { continue; }

          if (limitRule.Value > currentLimit && limitRule.Key < nextLevelForLimitIncrease)
          {
            nextLevelForLimitIncrease = limitRule.Key;
          }
        }
      }

      return nextLevelForLimitIncrease;
    }

    /// <summary>
    /// True once the copies in storage plus the copies on the shared board, both counted by base
    /// item id, reach the level's limit.
    /// </summary>
    public bool HasMaxNumberForLevel()
    {
      var level = Singleton<UserInfo>.Instance.Level;
      var limit = this.LimitForLevel(level);
      var numInStorage = Belsavel.CellBoard.BoardStorageManager.Instance.GetNumberInStorage(this.BaseItem.itemId);
      var numOnBoard = Singleton<Belsavel.CellBoard.SharedBoard>.Instance.GetCellsWithBaseItemId(this.BaseItem.itemId).Length;
      return (numInStorage + numOnBoard) >= limit;
    }

    /// <summary>
    /// Compares by ItemId alone, so separate instances of the same item are equal. List.Contains in
    /// IsFeaturedItem relies on this, and GetHashCode matches it.
    /// </summary>
    public override bool Equals(object y)
    {
      return y is AppItemMessage && this.ItemId == (y as AppItemMessage).ItemId;
    }

    public override int GetHashCode()
    {
      return this.ItemId.GetHashCode();
    }

    /// <summary>
    /// Reaching the board item's minimum level unlocks the item. Below that level, it falls back to
    /// the user's unlock record, keyed by the item id as a string.
    /// </summary>
    public bool IsUnlocked
    {
      get
      {
        var userLevel = Singleton<UserInfo>.Instance.Level;
        if (this._cellboardItem.minLevel <= userLevel)
        {
          return true;
        }

        return Singleton<UserInfo>.Instance.HasUnlockedItem(_baseItem.itemId.ToString());
      }
    }
  }
} // Belsavel.Game
