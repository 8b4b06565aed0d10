/*
 * Tracks which storage cells are on the board, grouped by storage type, and answers capacity and
 * item-count queries against the shared board model's user item dictionary. BoardManager events
 * feed the cache. The initial bulk load clears and rebuilds it, and each later placement or
 * removal adds or drops one StorageCellBehaviour. Item counts are not cached. Each query sums them
 * from the model, mapping every item id to its storage type through the item list. Store and
 * unstore calls change the model's dictionary in place and then raise OnStorageChanged, which each
 * registered StorageModel handles by rebuilding its item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public class BoardStorageManager : BoardFeature
    {
        /// <summary>
        /// Used as a cell's capacity when its base capacity is not positive. It is also returned as
        /// available space for items with storage type 0, so the capacity check in StoreBoardItem
        /// passes for them up to this quantity.
        /// </summary>
        public const int kMaxStorageCapacity = 1000000;
        private const string kSingletonName = "BoardStorageManager";
        private static BoardStorageManager _instance;

        /// <summary>
        /// Starting with an empty delegate lets StoreBoardItem and UnstoreItem raise the event
        /// without a null check.
        /// </summary>
        public event Action OnStorageChanged = delegate { };

        private StorageCache _storageCache = new StorageCache();

        /// <summary>
        /// Maps a storage type to the set of placed cells of that type. A type key exists only
        /// while its set is non-empty, because AddStorageCell always adds a cell and
        /// RemoveStorageCell drops emptied sets.
        /// </summary>
        class StorageCache
        {
            private Dictionary<int, HashSet<StorageCellBehaviour>> _storageCellsOnBoard;

            public StorageCache()
            {
                _storageCellsOnBoard = new Dictionary<int, HashSet<StorageCellBehaviour>>();
            }

            /// <summary>
            /// The capacity comes from one arbitrary cell of the type, not a sum over every cell of
            /// that type. The result is 0 when no cell of the type is on the board.
            /// </summary>
            public int GetCapacityForStorageType(int storageType)
            {
                StorageCellBehaviour cell = GetAnyCellWithStorageType(storageType);
                if (cell == null)
                    return 0;

                return cell.GetCapacity();
            }

            /// <summary>
            /// Picks the first key in dictionary enumeration order and any cell under it. With no
            /// storage cells on the board, LINQ First throws InvalidOperationException.
            /// </summary>
            public StorageCellBehaviour GetFirstStorageCellOnBoard()
            {
                int firstStorageType = _storageCellsOnBoard.Keys.First();
                return _storageCellsOnBoard[firstStorageType].First();
            }

            /// <summary>
            /// Returns null for an unknown type. Otherwise it returns an arbitrary member, since
            /// HashSet order is unspecified.
            /// </summary>
            public StorageCellBehaviour GetAnyCellWithStorageType(int storageType)
            {
                if (!_storageCellsOnBoard.ContainsKey(storageType))
                    return null;
                return _storageCellsOnBoard[storageType].First();
            }

            public void Clear()
            {
                _storageCellsOnBoard.Clear();
            }

            /// <summary>
            /// Adding the same cell twice leaves one entry, because the set ignores duplicates.
            /// </summary>
            public void AddStorageCell(StorageCellBehaviour storageCell)
            {
                if (!_storageCellsOnBoard.ContainsKey(storageCell.StorageType))
                    _storageCellsOnBoard[storageCell.StorageType] = new HashSet<StorageCellBehaviour>();
                _storageCellsOnBoard[storageCell.StorageType].Add(storageCell);
            }

            /// <summary>
            /// Uses the cell's current StorageType to find its set. A cell whose type has no set is
            /// ignored.
            /// </summary>
            public void RemoveStorageCell(StorageCellBehaviour storageCell)
            {
                int storageType = storageCell.StorageType;
                if (!_storageCellsOnBoard.ContainsKey(storageType))
                {
                    return;
                }
                _storageCellsOnBoard[storageType].Remove(storageCell);
                if (_storageCellsOnBoard[storageType].Count == 0)
                {
                    _storageCellsOnBoard.Remove(storageType);
                }
            }
        }

        public SharedBoard Model
        {
            get { return Singleton<SharedBoard>.Instance; }
        }

        /// <summary>
        /// Lazily finds an existing component in the scene. If none exists, it adds one on a child
        /// object named kSingletonName under a "Singletons" root, creating the root when absent.
        /// </summary>
        public static BoardStorageManager Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = (BoardStorageManager)GameObject.FindObjectOfType(typeof(BoardStorageManager));
                    if(_instance == null)
                    {
                        var singletons = GameObject.Find("Singletons");
                        if(singletons == null)
                        {
                            singletons = new GameObject("Singletons");
                        }
                        var go = singletons.transform.AddChild(kSingletonName);
                        _instance = go.AddComponent<BoardStorageManager>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each subscription here is undone in HandleOnDestroy with the same handler.
        /// </summary>
        protected override void HandleAwake ()
        {
            BoardManager.OnCellAddedToBoard += CellPlacedOnBoard;
            BoardManager.OnCellRemovedFromBoard += CellRemovedFromBoard;
            BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
        }

        protected override void HandleOnDestroy ()
        {
            BoardManager.OnCellAddedToBoard -= CellPlacedOnBoard;
            BoardManager.OnCellRemovedFromBoard -= CellRemovedFromBoard;
            BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
        }

        /// <summary>
        /// This is the model's own dictionary, keyed by item id, so store and unstore calls change
        /// it directly.
        /// </summary>
        private Dictionary<int, UserItemMessage> UserItems { get { return Model.UserItems.data; } }

        protected override void ReloadData ()
        {
            // The BoardStorageManager is a view. It is always loaded from the model.
        }

        /// <summary>
        /// Clearing first means a repeated initial load does not keep cells from an earlier board.
        /// </summary>
        protected void HandleOnInitialCellsAddedToBoard(List<Cell> cells)
        {
            _storageCache.Clear();
            foreach (var cell in cells)
            {
                CellPlacedOnBoard(cell);
            }
        }

        /// <summary>
        /// Cells without a StorageCellBehaviour are skipped, so only storage cells enter the cache.
        /// </summary>
        public void CellPlacedOnBoard(Cell cell)
        {
            StorageCellBehaviour storageCell = cell.GetComponent<StorageCellBehaviour>();
            if (storageCell == null)
                return;

            _storageCache.AddStorageCell(storageCell);
        }

        public void CellRemovedFromBoard(Cell cell)
        {
            StorageCellBehaviour storageCell = cell.GetComponent<StorageCellBehaviour>();
            if (storageCell == null)
                return;

            _storageCache.RemoveStorageCell(storageCell);
        }

        public StorageCellBehaviour GetDefaultStorageCell()
        {
            return _storageCache.GetFirstStorageCellOnBoard();
        }

        public StorageCellBehaviour GetStorageCellForType(int storageType)
        {
            return _storageCache.GetAnyCellWithStorageType(storageType);
        }

        /// <summary>
        /// Returns 0 when the item list has no such item. Callers treat 0 as having no storage
        /// type.
        /// </summary>
        public int GetStorageTypeForItem(int itemId)
        {
            var item = Singleton<CellBoardItemList>.Instance.LoadById(itemId);
            if (item == null)
                return 0;
            return item.CellBoardItem.StorageType;
        }

        public int GetCurrentSpaceUsedForItem(int itemId)
        {
            int storageType = GetStorageTypeForItem(itemId);
            if (storageType == 0)
                return 0;
            return GetCurrentSpaceUsedForType(storageType);
        }

        /// <summary>
        /// Counts only this item id, unlike GetCurrentSpaceUsedForItem, which counts its whole
        /// storage type.
        /// </summary>
        public int GetCurrentSpaceUsedByItem(int itemId)
        {
            if(!UserItems.ContainsKey(itemId))
            {
                return 0;
            }
            else
            {
                return UserItems[itemId].count;
            }
        }

        public int GetCurrentSpaceUsedForType(int storageType)
        {
            return GetCurrentTotalItemCountForType(storageType);
        }

        /// <summary>
        /// Runs one item list lookup per user item, keyed by each message's metaItemId. Example:
        /// items of type 3 with counts 5 and 2 give 7 for type 3.
        /// </summary>
        public int GetCurrentTotalItemCountForType(int storageType)
        {
            int count = 0;
            foreach(var userItem in UserItems.Values)
            {
                if(GetStorageTypeForItem(userItem.metaItemId) == storageType)
                {
                    count += userItem.count;
                }
            }
            return count;
        }

        public int GetAvailableSpaceForItem(int itemId)
        {
            int storageType = GetStorageTypeForItem(itemId);
            return GetAvailableSpaceForType(storageType);
        }

        public int GetCapacityForItem(int itemId)
        {
            int storageType = GetStorageTypeForItem(itemId);
            return GetCapacityForType(storageType);
        }

        public int GetCapacityForType(int storageType)
        {
            return _storageCache.GetCapacityForStorageType(storageType);
        }

        /// <summary>
        /// Example: capacity 50 with 47 used gives 3, and with 60 used Max clamps it to 0. A type
        /// with no cell on the board has capacity 0, so it gets 0 space.
        /// </summary>
        private int GetAvailableSpaceForType(int storageType)
        {
            if (storageType == 0)
                return BoardStorageManager.kMaxStorageCapacity;

            int capacity = _storageCache.GetCapacityForStorageType(storageType);
            return Mathf.Max(capacity - GetCurrentSpaceUsedForType(storageType), 0);
        }

        public bool HasItem(int itemId)
        {
            return HasItem(itemId, 1);
        }

        public bool HasItem(int itemId, int quantity)
        {
            if(!UserItems.ContainsKey(itemId))
            {
                return false;
            }
            else
            {
                return UserItems[itemId].count >= quantity;
            }
        }

        /// <summary>
        /// With checkStorageCapacity false, no space check runs at all. Example: an existing count
        /// of 4 plus a quantity of 3 gives 7, and OnStorageChanged fires only after the change.
        /// </summary>
        public bool StoreBoardItem(int itemId, int quantity, bool checkStorageCapacity = true)
        {
            if (checkStorageCapacity)
            {
                if (GetAvailableSpaceForItem(itemId) < quantity)
                    return false;

                if (!CanStoreBoardItem(itemId, quantity))
                    return false;
            }

            UserItemMessage userItem;
            // A missing key leaves userItem null, and that creates a new entry.
            UserItems.TryGetValue(itemId, out userItem);
            if (userItem == null)
            {
                userItem = new UserItemMessage(itemId, quantity);
                UserItems[itemId] = userItem;
            }
            else
            {
                userItem.count += quantity;
            }
            OnStorageChanged();
            return true;
        }

        public bool StoreBoardItem(int itemId)
        {
            return StoreBoardItem(itemId, 1, true);
        }

        public bool CanStoreBoardItem(int itemId, int quantity)
        {
            return true;
        }

        /// <summary>
        /// HasItem guarantees count &gt;= quantity, so the count never goes below zero. An entry
        /// reaching zero is removed, so later lookups see a missing key. Example: 5 stored and 5
        /// unstored removes the entry.
        /// </summary>
        public bool UnstoreItem(int itemId, int quantity)
        {
            if (!HasItem(itemId, quantity))
                return false;

            UserItemMessage userItem = UserItems[itemId];
            userItem.count -= quantity;
            if (userItem.count <= 0)
            {
                UserItems.Remove(itemId);
            }
            OnStorageChanged();
            return true;
        }

        public bool UnstoreItem(int itemId)
        {
            return UnstoreItem(itemId, 1);
        }

        /// <summary>
        /// A missing entry gives 0, because HasItem with quantity 1 fails.
        /// </summary>
        public int GetNumberInStorage(int itemId)
        {
            if(!HasItem(itemId))
            {
                return 0;
            }
            else
            {
                UserItemMessage userItem = UserItems[itemId];
                return userItem.count;
            }
        }

        /// <summary>
        /// Lists the messages' metaItemId values in dictionary order, once per matching entry.
        /// </summary>
        public List<int> GetItemsFromStorageType(int storageType)
        {
            List<int> ret = new List<int>();

            foreach(var kvp in UserItems)
            {
                if(GetStorageTypeForItem(kvp.Value.metaItemId) == storageType)
                    ret.Add(kvp.Value.metaItemId);
            }

            return ret;
        }
    }
}
