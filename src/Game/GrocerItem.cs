/*
 * Wraps a grocer ingredient's static item data together with the player's saved grocer record, and
 * exposes costs, unlock state and restock timing. Timing comes from LastRestockTime plus the
 * ingredient's Maturity measured against TimeUtils.Now; InventoryUsed and GetRestockingCost both
 * build on that clock. Writes to LastRestockTime and InventoryUsed go straight into the saved
 * record.
 */
using Convert = System.Convert;
using System;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Game
{
    [Serializable]
    public class GrocerItem
    {
        [SerializeField]
        private UserGrocerItemMessage _grocerItem;

        [SerializeField]
        private AppItemMessage _item;

        /// <summary>
        /// Private without SerializeField, so Unity does not serialize it; it lives only on this
        /// object and starts true.
        /// </summary>
        private bool _isSelectionEnabled = true;
        
        public string name;
    
        public GrocerItem(AppItemMessage item, UserGrocerItemMessage grocerItem)
        {
            _item = item;
            _grocerItem = grocerItem;
            name = _item.BaseItem.name;
        }

        public int ItemId
        {
            get
            {
                return _item.BaseItem.itemId;
            }
        }

        public long LastRestockTime
        {
            get { return _grocerItem.lastRestockTime; }
            set { _grocerItem.lastRestockTime = value; }
        }

        public int InventoryUsed
        {
            get
            {
                // While a restock runs this reports int.MaxValue so the item looks fully used;
                // once a recorded restock has finished it reports 0; the stored value shows only
                // when no restock is recorded (LastRestockTime 0 or less).
                if(GetTimeUntilRestock() > 0)
                {
                    return int.MaxValue;
                }
                else if(LastRestockTime > 0)
                {
                    return 0;
                }

                return _grocerItem.inventoryUsed;
            }
            set { _grocerItem.inventoryUsed = value; }
        }

        public int MinLevel
        {
            get
            {
                return _item.CellBoardItem.minLevel;
            }
        }

        public int Maturity
        {
            get
            {
                return _item.IngredientItem.BuildMaturity;
            }
        }

        public int Cost
        {
            get
            {
                return _item.CellBoardItem.sellingPrice;
            }
        }
    
        public int FavorCost
        {
            get
            {
                return _item.IngredientItem.BuildFertilizeCost;
            }
        }

        public int UnlockCost
        {
            get
            {
                return _item.UnlockCost;
            }
        }

        public int UnlockFavorCost
        {
            get
            {
                return _item.UnlockFavorCost;
            }
        }

        public int UnlockFoodCost
        {
            get
            {
                return _item.UnlockFoodCost;
            }
        }
    
        public bool IsUnlocked
        {
            get
            {
                return _item.IsUnlocked;
            }
        }

        public bool IsSelectionEnabled 
        {
            get
            {
                return _isSelectionEnabled;
            }
            set
            {
                _isSelectionEnabled = value;
            }
        }

        public string Thumbnail
        {
            get
            {
                return _item.CellBoardItem.thumbnail;
            }
        }

        public long GetTimeUntilRestock()
        {
            // A restock ends at LastRestockTime plus Maturity, e.g. maturity 400, last restock
            // 1000 and now 1100 leave 300; past the end the result is clamped to 0.
            long restockTime = Convert.ToInt64(Maturity) + LastRestockTime - TimeUtils.Now;
            return restockTime <= 0 ? 0 : restockTime;
        }

        public long RestockTimeElapsed
        {
            get
            {
                return TimeUtils.Now - LastRestockTime;
            }
        }

        public int GetRestockingCost(int maxStock)
        {
            int buildFertilizeCost = FavorCost;
            int maturity = Maturity;
            if(buildFertilizeCost > 0 && maturity > 0)
            {
                // Prorates the per-unit price with a one-unit interval and scales it by maxStock,
                // e.g. favor cost 100, maturity 400 and 100 elapsed give 75 per unit, or 300 for
                // maxStock 4.
                return (ProratedFertilizeCost(maturity, buildFertilizeCost, LastRestockTime, TimeUtils.Now, 1) * maxStock);
            }
            return 0;
        }

        private int ProratedFertilizeCost(int maturity, int baseFertilizeCost, long lastRestockTime, long now, long timeInterval)
        {
            double timeElapsed = now - lastRestockTime;
            
            // A negative elapsed time means the restock time lies ahead of now, and that costs
            // nothing.
            if (timeElapsed < 0)
            {
                return 0;
            }
            
            if (timeInterval <= 0)
            {
                return 1;
            }
            
            double timeLeft = maturity - timeElapsed;
            
            // Spreads the base cost evenly over maturity divided by timeInterval, rounded up, then
            // charges for the intervals still left; once elapsed passes maturity, timeLeft is
            // negative and the final Max clamps the cost to 0.
            int maturityIntervalCount = Mathf.CeilToInt((float) maturity / timeInterval);
            if (maturityIntervalCount == 0)
            {
                return 0;
            }
            
            float fertilizeCostPerInterval = (float) baseFertilizeCost / maturityIntervalCount;
            float proratedFertilizeCost = fertilizeCostPerInterval * ((float) timeLeft / timeInterval);
            
            return Mathf.Max(0, Mathf.CeilToInt(proratedFertilizeCost));
        }
    }
}
