/*
 * Models one grocer cell's shop: it loads the grocer's item definition, builds a sorted list of
 * the ingredients for its grocer type, and ties each one to a per-user stock record. Purchase,
 * restock and unlock each run their matching Can* check first. They then queue a change event with
 * ChangeEventController, spend currency and update the local stock counters. Purchase and unlock
 * also raise GrocerStorageUpdated. The class also serves as the upgrade data source and delegate:
 * UpgradeCellItem passes itself to the cell, and CellItemUpgraded reloads the definition for the
 * new item and raises GrocerModelUpgraded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.CellBoard;
using Belsavel.Items;
using Belsavel.Shop;

namespace Belsavel.Game
{
    [Serializable]
    public class GrocerElementInventoryModel : ICellBoardItemUpgradeDataSource, ICellBoardItemUpgradeDelegate
    {

        /// <summary>
        /// Loaded from AppItemList by item id. When it or its GrocerItem is null, MaxStock and
        /// GrocerType fall back to 0.
        /// </summary>
        [UnityEngine.SerializeField]
        private AppItemMessage _grocerInventoryItem;

        private ulong _cellId;
        
        private GrocerUpgradeModel _upgradeModel;
        
        [SerializeField]
        private List<GrocerItem> _grocerItems;
        /// <summary>
        /// Defaults to true; only the public setter changes it.
        /// </summary>
        private bool _shouldShowUpgradeContainer = true;
        
        public delegate void GrocerElementInventoryModelCallback(GrocerElementInventoryModel sender);
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event GrocerElementInventoryModelCallback GrocerStorageUpdated = delegate { };
        public event GrocerElementInventoryModelCallback GrocerModelUpgraded = delegate { };
        
        public GrocerElementInventoryModel()
        {
        }

        /// <summary>
        /// Uses the supplied list as it stands. Unlike the other constructor it neither sorts it
        /// nor creates user stock records.
        /// </summary>
        public GrocerElementInventoryModel (List<GrocerItem> grocerItems, ulong cellId, int itemId)
        {
            SetupGrocerWithCell(cellId, itemId);
            GrocerItems = grocerItems;
        }
        
        /// <summary>
        /// Order matters: SetupGrocerItems reads _grocerInventoryItem, which SetupGrocerWithCell
        /// loads.
        /// </summary>
        public GrocerElementInventoryModel(ulong cellId, int itemId)
        {
            SetupGrocerWithCell(cellId,itemId);
            SetupGrocerItems(itemId);
        }

        public ulong CellId { get { return _cellId; } }
        public int ItemId { get { return _grocerInventoryItem.ItemId; } }
        public GrocerUpgradeModel UpgradeModel { get { return _upgradeModel; } }
        public List<GrocerItem> GrocerItems { get { return _grocerItems; } private set { _grocerItems = value; } }
        
        public int MaxStock { get { return (_grocerInventoryItem != null && _grocerInventoryItem.GrocerItem != null) ? _grocerInventoryItem.GrocerItem.MaxStock : 0 ; }
        }
        public int GrocerType { get { return (_grocerInventoryItem != null && _grocerInventoryItem.GrocerItem != null) ? _grocerInventoryItem.GrocerItem.GrocerType : 0; }
        }
        public string GrocerName { get; set; }
        public bool ShouldShowUpgradeContainer { get { return _shouldShowUpgradeContainer; } set { _shouldShowUpgradeContainer = value; } }
        
        public string NpcThumbnail 
        { 
            get {
                if (_grocerInventoryItem == null || _grocerInventoryItem.GrocerItem == null) {
                    return string.Empty;
                }
                // The thumbnail comes from the base item, so every upgrade level of a grocer shows
                // the same NPC picture. The as-cast yields null for non-AppItemMessage results.
                AppItemMessage baseItem = Singleton<ItemUpgradeManager>.Instance.BaseItem (_grocerInventoryItem.ItemId) as AppItemMessage;
                if(baseItem == null) {
                    return string.Empty;
                }
                return baseItem.GrocerItem.NpcThumbFileName;
            }
        }
        
        public string ShopHeaderThumbnail 
        {
            get {
                return _grocerInventoryItem.GrocerItem.HeaderThumbnail;
            }
        }
        
        /// <summary>
        /// Sorts by MinLevel ascending, then Cost ascending. Example: x at level 3 costing 50 and y
        /// at level 3 costing 20 returns +1, so y comes first. Items equal on both return 0, and
        /// List.Sort does not promise to keep their order.
        /// </summary>
        public static int ItemListCompare(GrocerItem x, GrocerItem y) 
        {
            if (x.MinLevel > y.MinLevel)
            {
                return +1;
            }
            else if (x.MinLevel < y.MinLevel)
            {
                return -1;
            }
            else 
            if (x.Cost > y.Cost) {
                return +1;
            }
            return x.Cost < y.Cost ? -1 : 0;
        }
        
        /// <summary>
        /// Adds one notification for each item with positive time until restock, using that time
        /// cast to int. Items at zero or below are skipped, so an empty list means nothing is
        /// restocking.
        /// </summary>
        public List<AppScheduleLocalNotification> GetRestockingNotifications ()
        {
            List<AppScheduleLocalNotification> schedules = new List<AppScheduleLocalNotification>();
            
            foreach (GrocerItem grocerItem in GrocerItems)
            {
                if (grocerItem.GetTimeUntilRestock() > 0)
                    schedules.Add(new AppScheduleLocalNotification(
                        (int)AppLocalNotificationCategory.Game,
                        LocalNotificationCategory.kGrocer,
                        (int)grocerItem.GetTimeUntilRestock(),
                        grocerItem.ItemId, 
                        AppNotificationStringKeys.kGrocerItemRestocked, 
                        new object[]{grocerItem.name} ));
            }
            
            return schedules;
        }
        
        /// <summary>
        /// Called again after an upgrade. It makes a fresh GrocerUpgradeModel and reloads the
        /// definition for the new item id. GrocerName keeps its old value when the definition has
        /// no grocer data.
        /// </summary>
        private void SetupGrocerWithCell(ulong cellId, int itemId)
        {
            this._cellId = cellId;
            _upgradeModel = new GrocerUpgradeModel(itemId);
            _grocerInventoryItem = Singleton<AppItemList>.Instance.LoadById(itemId);
            if (_grocerInventoryItem != null && _grocerInventoryItem.GrocerItem != null) 
            {
                GrocerName = _grocerInventoryItem.BaseItem.name;
            }
        }
        
        /// <summary>
        /// Stock records are keyed by the base item id, so all upgrade levels of one grocer share
        /// one set of records.
        /// </summary>
        private void SetupGrocerItems(int itemId)
        {
            GrocerItems = new List<GrocerItem>();
            
            int baseItemId = Singleton<ItemUpgradeManager>.Instance.BaseItemId(itemId);
            
            UserGrocerMessage grocerInventories = Singleton<UserGrocerItemDictionary>.Instance[baseItemId];
            // A missing entry is created and stored in the dictionary, so the records built below
            // live there and not only in this model.
            if (grocerInventories == null) {
                // No user-specific grocer entry, generate one
                grocerInventories = new UserGrocerMessage();
                Singleton<UserGrocerItemDictionary>.Instance[baseItemId] = grocerInventories;
            }
            
            // Requires the definition and its GrocerItem to be loaded; there is no null fallback
            // on this path.
            int grocerType = _grocerInventoryItem.GrocerItem.GrocerType;
            var ingredientsForGrocer = Singleton<AppItemList>.Instance.GetIngredientsForGrocer(grocerType);
            foreach (AppItemMessage ingredient in ingredientsForGrocer) {

                int ingredientItemId = ingredient.BaseItem.itemId;

                UserGrocerItemMessage userGrocerItem = null;
                // Missing ingredient records are created and stored, so each ingredient has
                // exactly one record per base grocer.
                if (grocerInventories.data.ContainsKey(ingredientItemId)) {
                    userGrocerItem = grocerInventories.data[ingredientItemId];
                } else {
                    userGrocerItem = new UserGrocerItemMessage();
                    grocerInventories.data[ingredientItemId] = userGrocerItem;
                }
                
                var grocerItem = new GrocerItem(ingredient, userGrocerItem);
                GrocerItems.Add(grocerItem);
            }
            
            _grocerItems.Sort(ItemListCompare);
        }

        /// <summary>
        /// Unlocked means the board storage model lists the item as already purchased.
        /// </summary>
        public bool IsGrocerItemAlreadyUnlocked(GrocerItem grocerItem) 
        {
            return BoardStorageManager.Instance.Model.IsAlreadyPurchasedItem(grocerItem.ItemId);
        }
        
        public int GetIngredientQuantityOwned(GrocerItem grocerItem) 
        {
            var boardStorageManager = BoardStorageManager.Instance;
            return boardStorageManager.GetCurrentSpaceUsedByItem(grocerItem.ItemId);
        }
        
        /// <summary>
        /// Restock is paid in favor points; the price comes from GetRestockingCost with the
        /// grocer's MaxStock.
        /// </summary>
        public bool CanAffordRestock(GrocerItem grocerItem) 
        {
            return Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(grocerItem.GetRestockingCost(MaxStock), CurrencyManager.CurrencyType.FAVORPOINTS);
        }
        
        /// <summary>
        /// Checks run in order: player level, stock remaining, storage space, then cash for Cost.
        /// Example: with MaxStock 5 and InventoryUsed 5, it returns false at the stock check.
        /// </summary>
        public bool CanPurchaseGrocerItem (GrocerItem grocerItem) 
        {
            if(grocerItem.MinLevel > Singleton<UserInfo>.Instance.Level)
            {
                return false;
            }
            if (MaxStock <= grocerItem.InventoryUsed) {
                return false;
            }
            
            var boardStorageManager = BoardStorageManager.Instance;
            int availableSpaceForItem = boardStorageManager.GetAvailableSpaceForItem(grocerItem.ItemId);

            if (availableSpaceForItem <= 0) {
                return false;
            }
            
            if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(grocerItem.Cost, CurrencyManager.CurrencyType.CASH)) {
                return false;
            }
            
            return true;
        }
        
        public bool IsStorageFullForItem (GrocerItem grocerItem) 
        {
            var boardStorageManager = BoardStorageManager.Instance;
            return (boardStorageManager.GetAvailableSpaceForItem(grocerItem.ItemId) <= 0) ? true : false;
        }

        /// <summary>
        /// The item is stored before anything is queued or spent. If storing fails, no event is
        /// sent and no cash is taken.
        /// </summary>
        public bool PurchaseGrocerItem (GrocerItem grocerItem) 
        {
            if (!CanPurchaseGrocerItem(grocerItem)) {
                return false;
            }
            
            var boardStorageManager = BoardStorageManager.Instance;
            // will also save boardstoragemodel
            if (!boardStorageManager.StoreBoardItem(grocerItem.ItemId)) {
                return false;
            }
            
            var purchaseChange = new Game.ChangeEvents.PurchaseIngredientChangeEventMessage(_cellId, grocerItem.ItemId, 1);
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(purchaseChange);
            
            Singleton<CurrencyManager>.Instance.SpendCurrency(grocerItem.Cost, CurrencyManager.CurrencyType.CASH);
            
            EventManager.BroadcastEvent(new CollectIngredientEvent(grocerItem.ItemId)); // To update objectives
            
            // A nonzero LastRestockTime marks a started restock period. The counter and timer are
            // cleared before this purchase is counted.
            if (grocerItem.LastRestockTime > 0) {
                grocerItem.InventoryUsed = 0;
                grocerItem.LastRestockTime = 0;
            }
            
            // Example: with MaxStock 3 and InventoryUsed 2, this makes 3. That reaches MaxStock,
            // so the restock timer starts at TimeUtils.Now.
            grocerItem.InventoryUsed += 1;
            
            // Start renewing stock when full
            if (grocerItem.InventoryUsed >= MaxStock) {
                grocerItem.LastRestockTime = TimeUtils.Now;
            }
            
            GrocerStorageUpdated(this);
            return true;
        }
        
        /// <summary>
        /// Allowed only when stock is used up. Example: MaxStock 5 with InventoryUsed 4 leaves 1
        /// &gt; 0, so it returns false.
        /// </summary>
        public bool CanPurchaseRestockGrocerItem (GrocerItem grocerItem) 
        {
            if ((MaxStock - grocerItem.InventoryUsed) > 0) {
                return false;
            }
            
            if (!CanAffordRestock(grocerItem)) {
                return false;
            }
            
            return true;
        }
        
        public bool PurchaseRestockGrocerItem (GrocerItem grocerItem) 
        {
            if (!CanPurchaseRestockGrocerItem(grocerItem)) {
                return false;
            }
            
            // The restock cost is computed here for the event and again for the spend, using the
            // same MaxStock argument.
            var instantRestockChange = new Game.ChangeEvents.PurchaseIngredientSpeedUpChangeEventMessage(_cellId, grocerItem.ItemId, grocerItem.GetRestockingCost(MaxStock));
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(instantRestockChange);
            
            Singleton<CurrencyManager>.Instance.SpendCurrency(grocerItem.GetRestockingCost(MaxStock), CurrencyManager.CurrencyType.FAVORPOINTS);
            
            // Clearing both counters makes the full MaxStock available again and stops the restock
            // timer.
            grocerItem.InventoryUsed = 0;
            grocerItem.LastRestockTime = 0;
            
            EventManager.BroadcastEvent(new GainItemEvent(grocerItem.ItemId, 1));
            
            return true;
        }
        
        /// <summary>
        /// Requires the item to be not yet purchased and all three unlock prices affordable: cash,
        /// favor points and food.
        /// </summary>
        public bool CanUnlockGrocerItem (GrocerItem grocerItem) 
        {
            if (IsGrocerItemAlreadyUnlocked(grocerItem)) {
                return false;
            }
            
            if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(grocerItem.UnlockCost, CurrencyManager.CurrencyType.CASH)) {
                return false;
            }
            
            if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(grocerItem.UnlockFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS)) {
                return false;
            }
            
            if (!Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(grocerItem.UnlockFoodCost, CurrencyManager.CurrencyType.FOOD)) {
                return false;
            }
            
            return true;
        }
        
        public bool UnlockGrocerItem (GrocerItem grocerItem) 
        {
            if (!CanUnlockGrocerItem(grocerItem)) {
                return false;
            }
            
            var unlockGrocerItemChange = new Game.ChangeEvents.UnlockIngredientChangeEventMessage(_cellId, grocerItem.ItemId);
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(unlockGrocerItemChange);
            
            var boardStorageManager = BoardStorageManager.Instance;

            // The item is marked purchased before currencies are spent, so
            // IsGrocerItemAlreadyUnlocked reports true from here on.
            boardStorageManager.Model.AddPurchasedItem(grocerItem.ItemId);
            Singleton<CurrencyManager>.Instance.SpendCurrency(grocerItem.UnlockCost, CurrencyManager.CurrencyType.CASH);
            Singleton<CurrencyManager>.Instance.SpendCurrency(grocerItem.UnlockFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS);
            Singleton<CurrencyManager>.Instance.SpendCurrency(grocerItem.UnlockFoodCost, CurrencyManager.CurrencyType.FOOD);
            
            // Add the unlocked item to the player's inventory
            boardStorageManager.StoreBoardItem(grocerItem.ItemId, Singleton<AppConstants>.Instance.NumRewardedIngredient, false); // MainBoard._useServer = false to avoid double-adding ingredients
            
            GrocerStorageUpdated(this);
            
            EventManager.BroadcastEvent(new PurchaseItemEvent(grocerItem.ItemId));
            return true;
        }

        /// <summary>
        /// The cell argument is ignored. The answer comes entirely from the upgrade model's state.
        /// </summary>
        public bool CanUpgrade (Cell cell)
        {
            return (_upgradeModel.HasUpgrade && _upgradeModel.IsUpgradeUnlocked && !_upgradeModel.NeedsParts);
        }

        public int UpgradedItemId(Cell cell) 
        {
            return _upgradeModel.UpgradedItem.BaseItem.itemId;
        }
        
        /// <summary>
        /// All parts are consumed before the upgrade change event is queued with this cell and the
        /// target base item id.
        /// </summary>
        public void CellItemWillUpgrade(Cell cell)
        {
            _upgradeModel.UseAllParts();

            var upgradeCellChange = new Core.ChangeEvents.UpgradeCellChangeEventMessage(cell.CellId, this.UpgradedItemId(cell));
            Singleton<Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(upgradeCellChange);
            
        }
        
        /// <summary>
        /// Only the definition, name and upgrade model are reloaded. GrocerItems is left as it was.
        /// </summary>
        public void CellItemUpgraded(Cell cell)
        {
            SetupGrocerWithCell(cell.CellId, cell.CellInfo.BaseCell.itemId);
            GrocerModelUpgraded(this);
        }

        /// <summary>
        /// This model acts as both data source and delegate, so the cell's upgrade reaches
        /// CanUpgrade, CellItemWillUpgrade and CellItemUpgraded.
        /// </summary>
        public void UpgradeCellItem()
        {
            var cell = CellRegistry.Instance.GetCellById(_cellId);
            cell.Upgrade(this, this);
        }
    }
}
