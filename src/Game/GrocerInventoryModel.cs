/*
 * Keeps a static, reference-counted list of grocer orders and lets one inventory view page through
 * them. SubscribeGrocerOrder adds or counts a row per base item, keeps the rows sorted by display
 * order, and returns a disposable that undoes that subscription. Each instance holds a current
 * position in the list and caches one GrocerElementInventoryModel per position, built by
 * Initialize or LoadGrocerModel. Storage figures come from BoardStorageManager through the current
 * model's first grocer item. Model events flow back here to refresh a row's item id or to raise
 * GrocerStorageUpdated.
 */
using MathUtils = Belsavel.Core.MathUtils;
using System.Collections.Generic;
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.Game;
using Belsavel.Items;
using Belsavel.Core.Protobuf;
using Belsavel.Shop;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game
{
        /// <summary>
        /// Instances share the static order list, but each keeps its own position and its own model
        /// cache.
        /// </summary>
        public class GrocerInventoryModel : IGrocerInventoryDataSource, IGrocerInventoryDelegate
        {

            /// <summary>
            /// One row of the shared order list; every item id that reduces to the same base item
            /// maps to this row.
            /// </summary>
            public class GrocerOrderEntry
            {
                public int displayOrder;
                public ulong cellId;
                public int itemId;
                public int baseItemId;
                /// <summary>
                /// Number of SubscribeGrocerOrder results that point at this row; the row leaves
                /// the list when the last of them is disposed.
                /// </summary>
                public int numOfSubscribers;
            }
            private class GrocerOderUnsubscriber : IDisposable
            {
                private List<GrocerOrderEntry> _grocerOrders;
                private GrocerOrderEntry _entry;

                public GrocerOderUnsubscriber(List<GrocerOrderEntry> grocerOrders, GrocerOrderEntry entry)
                {
                    _grocerOrders = grocerOrders;
                    _entry = entry;
                }

                public void Dispose()
                {
                    // A null list leaves nothing to undo.
                    if (_grocerOrders == null)
                        return;

                    // Counts down and removes the row only for the last subscriber, e.g. two
                    // subscriptions give 2, the first Dispose leaves 1 and the second removes the
                    // row.
                    if(_entry.numOfSubscribers>1)
                        _entry.numOfSubscribers--;
                    else
                        _grocerOrders.Remove(_entry);
                }
            }

            /// <summary>
            /// Disposable whose Dispose does nothing, for places that need an IDisposable without a
            /// subscription behind it.
            /// </summary>
            private class NullGrocerOrderUnsubscriber : IDisposable
            {
                public void Dispose()
                {}
            }


            /// <summary>
            /// Shared by every instance and filled only through SubscribeGrocerOrder; rows are
            /// looked up by base item id in IndexOfGrocerOrder and by cell id in
            /// OnGrocerModelUpgraded.
            /// </summary>
            private static List<GrocerOrderEntry> _grocerOrderByCellIds = new List<GrocerOrderEntry>();

            /// <summary>
            /// Keyed by position in the shared order list, not by item id; a cached value is reused
            /// only while its ItemId matches the row's item.
            /// </summary>
            private Dictionary<int, GrocerElementInventoryModel> _cachedGrocerModels;
        
            /// <summary>
            /// Position in the shared order list that CurrentGrocerCellId and CurrentGrocerModel
            /// read from.
            /// </summary>
            private int _currentShopIndex;

            /// <summary>
            /// Starts with an empty handler so it can be invoked without a null check, even after
            /// every outside handler has been removed.
            /// </summary>
            private event Action _grocerStorageUpdated = delegate { };
        
            public event Action GrocerStorageUpdated
            {
                add { _grocerStorageUpdated += value; }
                remove { _grocerStorageUpdated -= value; }
            }

            public GrocerInventoryModel()
            {

                _cachedGrocerModels = new Dictionary<int, GrocerElementInventoryModel>();

                // Opens on an entry taken from the shared list rather than a given cell, so it
                // relies on at least one order being subscribed.
                GrocerOrderEntry entry = _grocerOrderByCellIds.GetFirst();
                Initialize(entry.cellId, entry.itemId);
            }

            public GrocerInventoryModel(int ingredientItemId)
            {
                _cachedGrocerModels = new Dictionary<int, GrocerElementInventoryModel>();

                // Resolves the grocer that sells this ingredient: ingredient to storage type,
                // storage type to storage cell, and the cell's GetMoreItemId to the grocer item.
                int storageType = BoardStorageManager.Instance.GetStorageTypeForItem(ingredientItemId);
                StorageCellBehaviour storage = BoardStorageManager.Instance.GetStorageCellForType(storageType);

                int grocerId = storage.GetMoreItemId(ingredientItemId);
                // Gives -1 when that grocer has no subscribed order, and indexing the list with -1
                // throws ArgumentOutOfRangeException.
                int grocerIndex = IndexOfGrocerOrder(grocerId);
                GrocerOrderEntry entry = _grocerOrderByCellIds[grocerIndex];
                Initialize(entry.cellId, entry.itemId);
            }


            public GrocerInventoryModel(ulong cellId, int itemId)
            {
                _cachedGrocerModels = new Dictionary<int, GrocerElementInventoryModel>();

                Initialize(cellId, itemId);
            }

            public bool ShouldShowCloseButton
            {
                get { return true; }
            }

            public bool IsCurrentGrocerBuilt
            {
                get
                {
                    // Reads the board cell for the current row, so the answer follows the board
                    // rather than the cached model.
                    Cell cell = CellRegistry.Instance.GetCellById(CurrentGrocerCellId);
                    return cell.IsFullyBuilt();
                }
            }

            public ulong CurrentGrocerCellId
            {
                get
                {
                    return _grocerOrderByCellIds[_currentShopIndex].cellId;
                }
            }

            public GrocerElementInventoryModel CurrentGrocerModel
            {
                // Throws KeyNotFoundException when nothing is cached at the current position; the
                // constructors and the paging methods cache a model first.
                get { return _cachedGrocerModels[_currentShopIndex]; }
            }

            public int NumOfAvailableShops
            {
                get
                {
                    // Counts only orders whose first board cell with that item id is ready; orders
                    // with no such cell on the board are skipped.
                    int numAvailableShops = 0;
                    foreach (GrocerOrderEntry entry in _grocerOrderByCellIds)
                    {
                        ICellMessage[] grocers = SharedBoard.Instance.GetCellsWithItemId(entry.itemId);
                        if (grocers != null && grocers.Length > 0 && grocers[0].BaseCell.IsReady())
                        {
                            numAvailableShops++;
                        }
                    }

                    return numAvailableShops;
                }
            }

            public int CurrentShopIndex
            {
                get { return _currentShopIndex; }
            }

            public static IDisposable SubscribeGrocerOrder(ulong cellId, int itemId)
            {
                // Matching on the base item lets every level of one grocer share a single row.
                int idx = IndexOfGrocerOrder(itemId);
                GrocerOrderEntry entry;
                if(idx!=-1)
                {
                    entry = _grocerOrderByCellIds[idx];
                    entry.numOfSubscribers++;
                }
                else
                {
                    entry = new GrocerOrderEntry();
                    // The display order is taken from the base item, so every level of a grocer
                    // sorts to the same place.
                    int baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);
                    entry.displayOrder = AppItemList.Instance.LoadById(baseItemId).GrocerItem.DisplayOrder;
                    entry.cellId = cellId;
                    entry.itemId = itemId;
                    entry.baseItemId = baseItemId;
                    entry.numOfSubscribers = 1;

                    _grocerOrderByCellIds.Add(entry);
                    // Re-sorted after each insert so rows stay ordered by displayOrder, e.g. rows
                    // with orders 1 and 3 plus a new 2 put the new row at index 1; List.Sort is
                    // unstable, so rows with equal orders may swap.
                    _grocerOrderByCellIds.Sort((left, right) =>
                        {
                            return left.displayOrder.CompareTo(right.displayOrder);
                        }
                    );
                }

                // The returned object holds the shared list and this row, so disposing it changes
                // the shared list directly.
                return new GrocerOderUnsubscriber(_grocerOrderByCellIds, entry);
            }

            public static int IndexOfGrocerOrder(int itemId)
            {
                // Each level reduces to the same base id, so any level finds the grocer's row; the
                // scan is linear and returns the first match or -1.
                int baseItemId = ItemUpgradeManager.Instance.BaseItemId(itemId);

                for (int i = 0; i < _grocerOrderByCellIds.Count; ++i)
                {
                    if (_grocerOrderByCellIds[i].baseItemId == baseItemId)
                    {
                        return i;
                    }
                }

                return -1;
            }
        
            public static bool IsItemInGrocers(int itemId)
            {
                return IndexOfGrocerOrder(itemId) >= 0;
            }
            
            /// <summary>
            /// Always moves the current index. A model is built and its events are hooked only when
            /// the index has none cached for this item (an upgrade elsewhere replaces the old one).
            /// </summary>
            private void Initialize(ulong cellId, int itemId)
            {
                _currentShopIndex = IndexOfGrocerOrder(itemId);
                if (_cachedGrocerModels.ContainsKey(_currentShopIndex) && _cachedGrocerModels[_currentShopIndex].ItemId == itemId)
                {
                    return;
                }

                // Both handlers are hooked before caching so upgrades and storage changes of the
                // new model reach this instance.
                GrocerElementInventoryModel model = new GrocerElementInventoryModel(cellId, itemId);
                model.GrocerModelUpgraded += OnGrocerModelUpgraded;
                model.GrocerStorageUpdated += OnGrocerStorageModelUpdated;
                _cachedGrocerModels[_currentShopIndex] = model;
            }

            /// <summary>
            /// Reuses a model that is already cached for that index and item instead of rebuilding it.
            /// </summary>
            public void Refresh(ulong cellId, int itemId)
            {
                Initialize(cellId, itemId);
            }

            public int GetCurrentStorageCount()
            {
                // The first grocer item stands for the storage of the whole grocer; with no items
                // the count is 0.
                if (CurrentGrocerModel.GrocerItems.Count <= 0)
                    return 0;


                int itemId = CurrentGrocerModel.GrocerItems[0].ItemId;
                return BoardStorageManager.Instance.GetCurrentSpaceUsedForItem(itemId);
            }

            public int GetStorageCapacity()
            {
                // Uses the same first-item rule as GetCurrentStorageCount and gives 0 when the
                // model has no items.
                if (CurrentGrocerModel.GrocerItems.Count <= 0)
                    return 0;


                int itemId = CurrentGrocerModel.GrocerItems[0].ItemId;
                return BoardStorageManager.Instance.GetCapacityForItem(itemId);
            }

            public StorageCellBehaviour GetStorageCellBehaviour()
            {
                // Null when the current model has no items; otherwise resolves the first item to
                // its storage type and that type to its storage cell.
                if (CurrentGrocerModel.GrocerItems.Count <= 0)
                    return null;

                int itemId = CurrentGrocerModel.GrocerItems[0].ItemId;
                int storageType = BoardStorageManager.Instance.GetStorageTypeForItem(itemId);
                return BoardStorageManager.Instance.GetStorageCellForType(storageType);
            }

            public bool IsStorageOverCapacity()
            {
                int storageCount = GetCurrentStorageCount();
                int storageCapacity = GetStorageCapacity();
                // Reaching capacity already counts, e.g. 20 of 20 gives true; with no items both
                // values are 0 and the result is true.
                return storageCount >= storageCapacity;
            }

            /// <summary>
            /// Builds and caches the model when none is cached for the order's current item. shopIndex
            /// must be a valid position in the order list.
            /// </summary>
            public GrocerElementInventoryModel LoadGrocerModel(int shopIndex)
            {
                GrocerOrderEntry entry = _grocerOrderByCellIds[shopIndex];
                if (_cachedGrocerModels.ContainsKey(shopIndex) && _cachedGrocerModels[shopIndex].ItemId == entry.itemId)
                {
                    return _cachedGrocerModels[shopIndex];
                }

                // Built from the row's stored cell and item ids, which OnGrocerModelUpgraded may
                // have changed since the last load.
                GrocerElementInventoryModel model = new GrocerElementInventoryModel(entry.cellId, entry.itemId);
                model.GrocerModelUpgraded += OnGrocerModelUpgraded;
                model.GrocerStorageUpdated += OnGrocerStorageModelUpdated;
                _cachedGrocerModels[shopIndex] = model;

                return model;
            }

            public void OnNextGrocerModel()
            {
                // Steps forward through MathUtils.Wrap with bounds 0 and NumOfAvailableShops, the
                // count of ready shops, then makes sure a model is cached at the new position.
                _currentShopIndex = MathUtils.Wrap(_currentShopIndex + 1, 0, NumOfAvailableShops);
                LoadGrocerModel(_currentShopIndex);
            }

            public void OnPrevGrocerModel()
            {
                // Same as OnNextGrocerModel, but one step back.
                _currentShopIndex = MathUtils.Wrap(_currentShopIndex - 1, 0, NumOfAvailableShops);
                LoadGrocerModel(_currentShopIndex);
            }
        
            private void OnGrocerStorageModelUpdated(GrocerElementInventoryModel model)
            {
                // Forwards to GrocerStorageUpdated listeners without passing the model on.
                _grocerStorageUpdated();
            }

            private void OnGrocerModelUpgraded(GrocerElementInventoryModel model)
            {
                // The row is matched by cell id because the upgrade has already changed the
                // model's item.
                GrocerOrderEntry entry = null;
                for (int i = 0; i < _grocerOrderByCellIds.Count; ++i)
                {
                    if (_grocerOrderByCellIds[i].cellId == model.CellId)
                    {
                        entry = _grocerOrderByCellIds[i];
                        break;
                    }
                }

                if (entry != null)
                {
                    // Takes the new item id from the board cell; a later LoadGrocerModel then sees
                    // the cached ItemId differ and builds a fresh model.
                    entry.itemId = AppBoard.Instance.GetCellById(entry.cellId).BaseCell.itemId;    
                }
            }
        }
}
