/*
 * A board cell component that reads its storage type and base capacity from the cell's item data
 * and hands other storage queries to a StorageModel. On Awake it fills those fields, builds a
 * model for that type and registers it. Registering builds the model's item list from
 * BoardStorageManager and subscribes the model to game-context and storage-change events until
 * OnDestroy disposes the returned handle. Whenever BoardStorageManager raises OnStorageChanged,
 * the model rebuilds its list and raises OnStorageUpdated, which makes the cell rerun HandleSetup.
 * The base StorageModel returns defaults for upgrade, part and display queries, and subclasses can
 * override them.
 */
using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// RequireComponent keeps a Cell on the same object, which Awake fetches before setup.
    /// </summary>
    [RequireComponent(typeof(Cell))]
    [ShouldAttachWhileBuilding(false)]
    public class StorageCellBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Stays 0 until HandleSetup reads a storage item. GetCapacity treats a non-positive value
        /// as kMaxStorageCapacity.
        /// </summary>
        private int _baseCapacity;
        private IDisposable _storageModelUnsubscriber;
        private StorageModel _storageModel;

        public Cell Cell { get; private set; }
        public int StorageType { get; private set; }
        public bool IsDiscardingEnabled { get { return _storageModel.IsDiscardingEnabled; } }
        public ConstructablePartList PartsForUpgrade { get { return _storageModel.PartsForUpgrade; } }
        public int BuyAllCost { get { return _storageModel.BuyAllCost; } }
        public bool NeedsParts { get { return _storageModel.NeedsParts; } }
        public bool HasUpgrade { get { return _storageModel.HasUpgrade; } }
        public int UpgradeCapacity { get { return _storageModel.UpgradeCapacity; } }
        public int CurrentStorageCount { get { return _storageModel.CurrentStorageCount; } }
        public int CurrentTotalItemCount { get { return _storageModel.CurrentTotalItemCount; } }

        /// <summary>
        /// Cell must be assigned before Setup, since HandleSetup and LoadStorageModel both read it.
        /// </summary>
        void Awake ()
        {
            Cell = gameObject.GetRequiredComponent<Cell>();
            Setup();
        }

        /// <summary>
        /// Removes this component's handler, then disposes the handle, which detaches the model
        /// from the GameContextController and BoardStorageManager events.
        /// </summary>
        protected void OnDestroy()
        {
            _storageModel.OnStorageUpdated -= OnStorageUpdated;
            _storageModelUnsubscriber.Dispose();
        }

        /// <summary>
        /// The order matters. HandleSetup sets StorageType before LoadStorageModel passes it on.
        /// RegisterStorage raises OnStorageUpdated once before this component subscribes, so that
        /// first raise does not rerun HandleSetup.
        /// </summary>
        public void Setup()
        {
            HandleSetup ();

            _storageModel = LoadStorageModel();
            _storageModelUnsubscriber = _storageModel.RegisterStorage();

            _storageModel.OnStorageUpdated += OnStorageUpdated;
        }

        void OnStorageUpdated ()
        {
            HandleSetup();
        }

        /// <summary>
        /// Without an item the fields stay unchanged. A non-storage item disables the component and
        /// leaves StorageType and base capacity as they were.
        /// </summary>
        protected virtual void HandleSetup()
        {
            if (Cell.item == null) return;
            ICellBoardItemMessage itemInfo = Cell.item.ItemInfo;
            if (!itemInfo.CellBoardItem.IsStorage)
            {
                enabled = false;
                return;
            }

            _baseCapacity = itemInfo.CellBoardItem.storage.capacity;
            StorageType = itemInfo.CellBoardItem.subCategory;
        }

        /// <summary>
        /// Passes item id 0 when the cell holds no item.
        /// </summary>
        protected virtual StorageModel LoadStorageModel()
        {
            return new StorageModel(StorageType, Cell.CellId, Cell.item != null ? Cell.item.ItemId : 0);
        }

        /// <summary>
        /// Example: with a base capacity of 200, a cell being built or under construction returns
        /// 0, otherwise 200. A base capacity of 0 returns 1,000,000.
        /// </summary>
        public int GetCapacity()
        {
            if (Cell.IsBeingBuilt() || Cell.IsUnderConstruction())
                return 0;
            if (_baseCapacity > 0)
                return _baseCapacity;
            return BoardStorageManager.kMaxStorageCapacity;
        }

        public bool DiscardItem(int itemId, int amount)
        {
            return _storageModel.DiscardItem(itemId, amount);
        }

        public bool BuyAllParts()
        {
            return _storageModel.BuyAllParts();
        }

        public bool UpgradeStorage()
        {
            return _storageModel.UpgradeStorage();
        }

        public int GetNumberInStorage(int itemId)
        {
            return _storageModel.GetNumberInStorage(itemId);
        }

        public int GetItemFromIndex(int index)
        {
            return _storageModel.GetItemFromIndex(index);
        }

        public string GetItemThumbnail(int itemId)
        {
            return _storageModel.GetItemThumbnail(itemId);
        }

        public string GetItemName(int itemId)
        {
            return _storageModel.GetItemName(itemId);
        }

        public string GetMoreItemThumbnail(int itemId)
        {
            return _storageModel.GetMoreItemThumbnail(itemId);
        }

        public string GetMoreItemName(int itemId)
        {
            return _storageModel.GetMoreItemName(itemId);
        }

        public int GetMoreItemId(int itemId)
        {
            return _storageModel.GetMoreItemId(itemId);
        }
    }

    /// <summary>
    /// Holds the item list for one storage type. Per-item counts are read from BoardStorageManager
    /// on each call.
    /// </summary>
    public class StorageModel
    {
        /// <summary>
        /// This is null until RegisterStorage runs OnStorageChanged. CurrentStorageCount,
        /// CurrentTotalItemCount and GetItemFromIndex read it, so they need registration first.
        /// </summary>
        protected List<StorageSourceItem> _storageItems;
        protected ulong _cellId;
        protected int _itemId;
        private int _storageTypeId;

        public StorageModel(int storageTypeId, ulong cellId, int itemId)
        {
            SetupModel(storageTypeId, cellId, itemId);
        }

        public event Action OnStorageUpdated = delegate { };
        protected void HandleOnStorageUpdated()
        {
            OnStorageUpdated();
        }

        public virtual ConstructablePartList PartsForUpgrade { get { return new ConstructablePartList(); } }
        public virtual int BuyAllCost { get { return 0; } }
        public virtual bool NeedsParts { get { return false; } }
        public virtual bool HasUpgrade { get { return false; } }
        public virtual int UpgradeCapacity { get { return BoardStorageManager.kMaxStorageCapacity; } }
        public virtual bool IsDiscardingEnabled { get { return true; } }
        public int StorageTypeId { get { return _storageTypeId; } }

        /// <summary>
        /// Sums stored counts over the listed items, while CurrentTotalItemCount counts list
        /// entries. Example: two items with counts 3 and 4 give 7 here and 2 there.
        /// </summary>
        public int CurrentStorageCount
        {
            get
            {
                int count = 0;
                foreach(var item in _storageItems)
                {
                    count += GetNumberInStorage(item.itemId);
                }
                return count;
            }
        }

        /// <summary>
        /// Comes from any one placed cell of this type, or 0 if none is on the board.
        /// </summary>
        public int StorageCapacity
        {
            get { return BoardStorageManager.Instance.GetCapacityForType(_storageTypeId); }
        }

        public int CurrentTotalItemCount
        {
            get { return _storageItems.Count; }
        }

        public int GetNumberInStorage(int itemId)
        {
            return BoardStorageManager.Instance.GetNumberInStorage(itemId);
        }

        public virtual string GetItemThumbnail(int itemId)
        {
            return string.Empty;
        }

        public virtual string GetItemName(int itemId)
        {
            return string.Empty;
        }

        public virtual string GetMoreItemThumbnail(int itemId)
        {
            return string.Empty;
        }

        public virtual string GetMoreItemName(int itemId)
        {
            return string.Empty;
        }

        public virtual int GetMoreItemId(int itemId)
        {
            return 0;
        }

        /// <summary>
        /// The index follows the list order built in OnStorageChanged. An index out of range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int GetItemFromIndex(int index)
        {
            return _storageItems[index].itemId;
        }

        public class StorageSourceItem
        {
            public int itemId;
            public int sourceItemId;
        }

        protected virtual void OnItemListChanged() { }
        /// <summary>
        /// Builds a fresh list with sourceItemId left at 0, then notifies listeners.
        /// </summary>
        protected virtual void OnStorageChanged()
        {
            _storageItems = new List<StorageSourceItem>();
            foreach (int itemId in BoardStorageManager.Instance.GetItemsFromStorageType(_storageTypeId))
                _storageItems.Add(new StorageSourceItem { itemId = itemId });
            HandleOnStorageUpdated();
        }

        /// <summary>
        /// Only updates whose keys include "Items" reach OnItemListChanged.
        /// </summary>
        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            if (updatedKeys.ContainsKey("Items"))
                OnItemListChanged();
        }

        protected virtual void SetupModel(int storageTypeId, ulong cellId, int itemId)
        {
            _cellId = cellId;
            _itemId = itemId;
            _storageTypeId = storageTypeId;
        }

        /// <summary>
        /// Fills the list once before subscribing, so it is ready as soon as this returns.
        /// Disposing the returned handle removes both subscriptions.
        /// </summary>
        public IDisposable RegisterStorage()
        {
            OnItemListChanged();
            OnStorageChanged();
            return new StorageUnsubscriber(this);
        }

        /// <summary>
        /// Subscribes in its constructor and removes the same two handlers in Dispose.
        /// </summary>
        private class StorageUnsubscriber : IDisposable
        {
            private StorageModel _model;

            public StorageUnsubscriber(StorageModel model)
            {
                _model = model;
                GameContextController.OnGameContextUpdated += _model.HandleOnGameContextUpdated;
                BoardStorageManager.Instance.OnStorageChanged += _model.OnStorageChanged;
            }

            public void Dispose()
            {
                GameContextController.OnGameContextUpdated -= _model.HandleOnGameContextUpdated;
                BoardStorageManager.Instance.OnStorageChanged -= _model.OnStorageChanged;
            }
        }

        private bool CanDiscardItem(int itemId, int amount)
        {
            // Run any additional checks to make sure if the item can be discarded
            return BoardStorageManager.Instance.HasItem(itemId, amount);
        }

        /// <summary>
        /// The change event is queued before the local count drops. CanDiscardItem applies the same
        /// HasItem test that UnstoreItem repeats.
        /// </summary>
        public bool DiscardItem(int itemId, int amount)
        {
            if (!CanDiscardItem(itemId, amount))
                return false;

            // Create change event to sync with the server.
            var changeEvent = new DiscardIngredientChangeEventMessage(itemId, amount);
            Singleton<Belsavel.Core.ChangeEvents.ChangeEventController>.Instance.AddChangeEvent(changeEvent);

            BoardStorageManager.Instance.UnstoreItem(itemId, amount);
            return true;
        }

        public virtual bool BuyAllParts()
        {
            return true;
        }

        public virtual bool UpgradeStorage()
        {
            return true;
        }
    }
}
