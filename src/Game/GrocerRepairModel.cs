/*
 * Drives the repair of a grocer cell on the board: it builds the list of parts and cash the repair
 * needs, tracks build time from the cell's startTime, and offers three actions. BuyAllParts and
 * FertilizeRepair spend favor points to grant every part or to end the timer, and RepairItem
 * spends the parts and starts the timer. Each action checks its precondition first and returns
 * false with no side effects when the check fails. Otherwise it queues a change event with
 * ChangeEventController before it changes currency or the cell.
 */
using System;
using Belsavel.Items;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Shop;
using Belsavel.CellBoard;

namespace Belsavel.Game
{
    public class GrocerRepairModel
    {
        private ulong _cellId;
        /// <summary>
        /// Fetched once in the constructor; the actions below write to its BaseCell directly.
        /// </summary>
        private AppCellMessage _grocerCell;
        private AppItemMessage _grocerInventoryItem;
        private ConstructablePartList _partsForRepair;
        public event Action OnRepairDelegate = delegate { };

        public GrocerRepairModel(ulong cellId, int itemId)
        {
            _cellId = cellId;
            _grocerCell = AppBoard.Instance.GetCellById(_cellId);
            _grocerInventoryItem = AppItemList.Instance.LoadById(itemId);

            _partsForRepair = new ConstructablePartList();

            // The list stays empty when the item or its board data is missing; otherwise it gets
            // the item's parts plus a cash part for its cost.
            if (_grocerInventoryItem != null && _grocerInventoryItem.CellBoardItem != null)
            {
                _partsForRepair.AppendParts(_grocerInventoryItem.CellBoardItem.Parts);
                _partsForRepair.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, _grocerInventoryItem.CellBoardItem.cost);
            }
        }
        
        public int StoreId
        {
            get
            {
                return _grocerInventoryItem.ItemId;
            }
        }


        public int BuildFertilizeCost
        {
            get
            {
                return _grocerInventoryItem.CellBoardItem.buildFertilizeCost;
            }
        }

        public int ProratedFertilizeCost
        {
            get
            {
                // Priced from the remaining build time, so the favor cost falls as the timer runs;
                // the long values are cast to int.
                return CellBoardUtils.ProratedFertilizeCost((int)BuildMaturity, BuildFertilizeCost, (int)TimeLeft, 1);
            }
        }

        public long BuildMaturity
        {
            get
            {
                return _grocerInventoryItem.CellBoardItem.buildMaturity;
            }
        }

        public float TimeProgress
        {
            get
            {
                // Fraction of the build that is done, e.g. maturity 100 with 25 left gives 0.75;
                // it goes past 1 once TimeLeft turns negative.
                return (float)(BuildMaturity - TimeLeft) / (float)BuildMaturity;
            }
        }

        public long TimeLeft
        {
            get
            {
                // startTime holds the moment the build finishes (RepairItem sets it to now plus
                // maturity), so this counts down and turns negative after completion.
                return _grocerCell.BaseCell.startTime - TimeUtils.Now;
            }
        }

        public bool IsUnlocked
        {
            get
            {
                // Needs both the item's own unlock and enough board expansions.
                return IsLevelRequirementMet && IsExpansionRequirementMet;
            }
        }

        public bool IsLevelRequirementMet
        {
            get
            {
                return _grocerInventoryItem.IsUnlocked;
            }
        }

        public bool IsExpansionRequirementMet
        {
            get { return UserExpansionCount >= MinExpansion; }
        }

        public string ItemName
        {
            get
            {
                return _grocerInventoryItem.BaseItem.name;
            }
        }

        public int MinLevel
        {
            get
            {
                return _grocerInventoryItem.MinLevel;
            }
        }

        public string GuideThumbnail
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.NpcFullFileName;
            }
        }

        public string GuideName
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.GuideName;
            }
        }

        public string GuideJobName
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.GuideJob;
            }
        }
        
        public string LockedMessageHeader
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.LockedMessageHeader;
            }
        }
    
        public string LockedMessage
        {
            get
            {
                return _grocerInventoryItem.GrocerItem.LockedMessageDescription;
            }
        }

        public int MinExpansion
        {
            get { return _grocerInventoryItem.GrocerItem.MinExpansionCount; }
        }

        public int UserExpansionCount
        {
            // Counts the player's expansion entries on the shared board.
            get { return SharedBoard.Instance.UserExpansions.data.Count; }
        }

        public int BuyAllCost
        {
            get { return PartsForRepair.BuyAllCost; }
        }

        public bool NeedsParts
        {
            get
            {
                return PartsForRepair.NeedsParts;
            }
        }

        public ConstructablePartList PartsForRepair
        {
            get { return _partsForRepair; }
        }

        private bool CanFertilizeBuilding()
        {
            // Fertilizing is allowed only while the cell is being built, and only when the item
            // has a favor price or no build time at all.
            return _grocerCell.BaseCell.IsBeingBuilt()
                   && (BuildFertilizeCost > 0 || BuildMaturity == 0);
        }
    
        private bool CanFertilizeRepair()
        {
            if(!CanFertilizeBuilding())
            {
                return false;
            }

            int cost = ProratedFertilizeCost;
        
            // Affordability is checked in favor points, the currency FertilizeRepair spends.
            if(!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }

            return true;
        }

        public bool FertilizeRepair()
        {
            if (!CanFertilizeRepair())
            {
                return false;
            }

            int cost = ProratedFertilizeCost;

            // The change event is queued with the cost before the currency is spent and the timer
            // is cut.
            FertilizeBuildingChangeEventMessage fertilizeBuildingChangeEvent = new FertilizeBuildingChangeEventMessage(_cellId, cost);
            ChangeEventController.Instance.AddChangeEvent(fertilizeBuildingChangeEvent);

            CurrencyManager.Instance.SpendCurrency(cost, Belsavel.Shop.CurrencyManager.CurrencyType.FAVORPOINTS);

            // Setting startTime to now brings TimeLeft to zero, which ends the build.
            _grocerCell.BaseCell.startTime = TimeUtils.Now;
            return true;
        }

        private bool CanBuyAllParts()
        {
            // Parts can be bought together only when every one of them is unlocked.
            if (!PartsForRepair.AllPartsUnlocked)
            {
                return false;
            }

            int cost = BuyAllCost;

            if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                return false;
            }
            
            return true;
        }

        public bool BuyAllParts()
        {
            if (!CanBuyAllParts())
            {
                return false;
            }
            
            // Records the purchase with the grocer repair source, then charges BuyAllCost in favor
            // points and grants every part.
            BuyAllItemsChangeEventMessage buyAllItemsChangeEvent = PartsForRepair.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_REPAIR);
            ChangeEventController.Instance.AddChangeEvent(buyAllItemsChangeEvent);

            CurrencyManager.Instance.SpendCurrency(BuyAllCost, CurrencyManager.CurrencyType.FAVORPOINTS);

            PartsForRepair.GrantAll();

            return true;
        }

        private bool CanRepairItem()
        {
            // A repair needs every part in hand and a cell that is still under construction.
            if (NeedsParts)
            {
                return false;
            }

            if (!_grocerCell.BaseCell.IsUnderConstruction())
            {
                return false;
            }
            
            return true;
        }

        public bool RepairItem()
        {
            if (!CanRepairItem())
            {
                return false;
            }
            
            Belsavel.Game.ChangeEvents.BuildConstructableChangeEventMessage buildConstructableChangeEvent = new Belsavel.Game.ChangeEvents.BuildConstructableChangeEventMessage(_cellId);
            ChangeEventController.Instance.AddChangeEvent(buildConstructableChangeEvent);

            // Parts are consumed only after the build event has been queued.
            PartsForRepair.SpendAll();
            
            // Clears IsConstructable and sets startTime to the finish time: now plus
            // BuildMaturity, or now when there is no build time.
            _grocerCell.BaseCell.IsConstructable = false;
            if (BuildMaturity > 0)
            {
                _grocerCell.BaseCell.startTime = TimeUtils.Now + BuildMaturity;
            }
            else
            {
                _grocerCell.BaseCell.startTime = TimeUtils.Now;    
            }
            // Listeners hear of the repair before the GainItemEvent for one of the cell's item is
            // broadcast.
            OnRepairDelegate();
            
            EventManager.BroadcastEvent(new GainItemEvent(_grocerCell.BaseCell.itemId, 1));
            

            return true;
        }

    }
}
