/*
 * A reward that places a quantity of a board item into board storage and shows that item's
 * thumbnail and name. Applying it does nothing when the apply flag is off. Otherwise it stores the
 * items, passing the storage-capacity flag to the storage manager, and broadcasts a GainItemEvent.
 * The one-argument constructor means one item with both flags on.
 */
using Belsavel.Items;
using Belsavel.Rewards;
using UnityEngine;
using Belsavel.Events;
using Belsavel.CellBoard;

namespace Belsavel.Rewards
{
    public class ItemReward : IReward
    {
        private int _itemId;
        private int _itemQuantity;
        private bool _applyItemReward;
        private bool _checkStorageCapacity;

        public ItemReward(int itemId) : this(itemId, 1, true, true)
        {
        }

        public ItemReward(int itemId, int quantity, bool applyItemReward = true, bool checkStorageCapacity = true)
        {
            _itemId = itemId;
            _itemQuantity = quantity;
            _applyItemReward = applyItemReward;
            _checkStorageCapacity = checkStorageCapacity;
        }

        public void Apply()
        {
            if (_applyItemReward)
            {
                Debug.Log("apply item reward! itemId: " + _itemId);
                BoardStorageManager.Instance.StoreBoardItem(_itemId, _itemQuantity, _checkStorageCapacity);
                Belsavel.Events.EventManager.BroadcastEvent(new GainItemEvent(_itemId, 1));
            }
        }

        public string DisplaySpriteName()
        {
            var boardItem = CellBoardItemList.Instance.LoadById(_itemId);
            if (boardItem != null)
            {
                return boardItem.CellBoardItem.thumbnail;
            }
            return string.Empty;
        }

        public string DisplayInteractiveSpriteName()
        {
            // A board item missing from the list gives an empty sprite name. A found item uses its
            // interactive thumbnail when that is set and falls back to its regular thumbnail
            // otherwise.
            var boardItem = CellBoardItemList.Instance.LoadById(_itemId);
            if (boardItem != null)
            {
                if (boardItem.CellBoardItem.interactiveThumbnail != null)
                {
                    return boardItem.CellBoardItem.interactiveThumbnail;
                }
                return DisplaySpriteName();
            }
            return string.Empty;
        }

        public string DisplayText()
        {
            var item = ItemList.Instance.LoadById(_itemId);
            if (item != null)
            {
                // The text is the name, a colon and the quantity, so an item named Wood with
                // quantity 3 shows "Wood: 3".
                return string.Format("{0}: {1}", item.BaseItem.name, _itemQuantity);
            }
            return string.Empty;
        }
    }
}
