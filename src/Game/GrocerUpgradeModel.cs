/*
 * Describes a grocer's next upgrade level and buys its parts. The constructor asks
 * ItemUpgradeManager for the next-level item and fills a part list from that item's parts, plus a
 * cash part when it has a cost. With no next level the list stays empty and the getters fall back
 * to defaults. BuyAllParts pays favor points for every part and raises UpgradeModelChanged, and
 * UseAllParts consumes the parts.
 */
using Belsavel.CellBoard;
using Belsavel.Items;
using Belsavel.Shop;
using UnityEngine;

namespace Belsavel.Game
{
    public class GrocerUpgradeModel
    {
        public delegate void UpgradeModelCallback(GrocerUpgradeModel sender);
        /// <summary>
        /// Starts with an empty handler so BuyAllParts can raise it without a null check.
        /// </summary>
        public event UpgradeModelCallback UpgradeModelChanged = delegate {};
        [SerializeField] private AppItemMessage _upgradedGrocerInventoryItem;
        private int _cellId;

        private ConstructablePartList _partsForUpgrade;

        public GrocerUpgradeModel(int itemId)
        {
            _upgradedGrocerInventoryItem = (AppItemMessage) ItemUpgradeManager.Instance.NextLevelItem(itemId);

            _partsForUpgrade = new ConstructablePartList();

            if (_upgradedGrocerInventoryItem != null)
            {
                _partsForUpgrade.AppendParts(_upgradedGrocerInventoryItem.CellBoardItem.Parts);
                // A cash part is added only for a positive cost, so an upgrade with no cash cost
                // lists only its item parts.
                if (_upgradedGrocerInventoryItem.CellBoardItem.cost > 0)
                {
                    _partsForUpgrade.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, _upgradedGrocerInventoryItem.CellBoardItem.cost);
                }
            }
        }

        public AppItemMessage UpgradedItem
        {
            get { return _upgradedGrocerInventoryItem; }
        }

        public bool HasUpgrade
        {
            get { return UpgradedItem != null; }
        }

        public bool IsUpgradeUnlocked
        {
            get
            {
                // False when there is no next level, when any part is locked, or when the next
                // item itself is locked.
                return _upgradedGrocerInventoryItem!=null 
                    && PartsForUpgrade.AllPartsUnlocked 
                    && _upgradedGrocerInventoryItem.IsUnlocked;
            }
        }

        public int UpgradeUnlockLevel
        {
            get
            {
                if (_upgradedGrocerInventoryItem != null)
                {
                    return _upgradedGrocerInventoryItem.CellBoardItem.minLevel;
                }

                // int.MaxValue when there is no upgrade, so no player level reaches it.
                return int.MaxValue;
            }
        }

        public int UpgradedMaxStock
        {
            get
            {
                if (_upgradedGrocerInventoryItem != null)
                {
                    return _upgradedGrocerInventoryItem.GrocerItem.MaxStock;
                }

                return 0;
            }
        }

        public bool NeedsParts
        {
            get { return PartsForUpgrade.NeedsParts; }
        }

        public int BuyAllCost
        {
            get { return PartsForUpgrade.BuyAllCost; }
        }

        public ConstructablePartList PartsForUpgrade
        {
            get { return _partsForUpgrade; }
        }

        public bool BuyAllParts()
        {
            int cost = BuyAllCost;

            // Only affordability in favor points is checked before the event is queued, the points
            // are spent and every part is granted.
            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            Belsavel.Core.ChangeEvents.BuyAllItemsChangeEventMessage buyAllItemsChangeEvent = 
                PartsForUpgrade.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_UPGRADE);
            Belsavel.Core.ChangeEvents.ChangeEventController.Instance.AddChangeEvent(buyAllItemsChangeEvent);

            CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);

            PartsForUpgrade.GrantAll();

            // Raised only after the parts are granted, so listeners read the updated list.
            UpgradeModelChanged(this);
            return true;
        }

        public bool UseAllParts()
        {
            // Passes SpendAll's result through unchanged.
            return PartsForUpgrade.SpendAll();
        }
    }
}
