/*
 * A reward that unlocks an item by passing its item key to UserInfo.UnlockItem. Apply and the text
 * read the item list, while the icon reads the board item list. An id found only in the item list
 * therefore unlocks with a blank icon, and an id found only in the board list shows an icon with
 * blank text.
 */
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Rewards
{
    public class UnlockItemReward : IReward
    {
        private int _itemId;

        public UnlockItemReward(int itemId)
        {
            this._itemId = itemId;
        }

        public void Apply()
        {
            IItemMessage item = ItemList.Instance.LoadById(this._itemId);
            if (item != null)
            {
                UserInfo.Instance.UnlockItem(item.BaseItem.ItemKey);
            }
        }

        public string DisplaySpriteName()
        {
            ICellBoardItemMessage boardItem = CellBoardItemList.Instance.LoadById(this._itemId);
            if (boardItem != null)
            {
                return boardItem.CellBoardItem.thumbnail;
            }
            return string.Empty;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            IItemMessage item = ItemList.Instance.LoadById(this._itemId);
            if (item != null)
            {
                return string.Format("{0}", item.BaseItem.name);
            }
            return string.Empty;
        }
    }
}
