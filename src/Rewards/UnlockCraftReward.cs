/*
 * A reward that unlocks a craft for the user: it looks the craft up by id and passes its craft key
 * to UserInfo.UnlockItem. It displays the craft's name and, as its icon, the thumbnail of the
 * board item the craft produces. An unknown craft id makes Apply do nothing and gives empty
 * strings.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Crafting;
using Belsavel.Items;
using Belsavel.Quests;

namespace Belsavel.Rewards
{
    public class UnlockCraftReward : IReward
    {
        private int _craftId;

        public UnlockCraftReward(int craftId)
        {
            this._craftId = craftId;
        }

        public void Apply()
        {
            ICraftMessage craftMessage = CraftList.Instance.LoadById(this._craftId);
            if (craftMessage != null)
            {
                UserInfo.Instance.UnlockItem(craftMessage.BaseCraft.CraftKey);
            }
        }

        public string DisplaySpriteName()
        {
            var craftMessage = CraftList.Instance.LoadById(this._craftId);
            if (craftMessage == null)
            {
                return string.Empty;
            }
            // The icon takes two lookups, first from craft to product item id, then from item id
            // to board item. A failure at either step gives an empty string.
            var itemId = craftMessage.BaseCraft.product.itemId;
            var item = CellBoardItemList.Instance.LoadById(itemId);
            if (item != null)
            {
                return item.CellBoardItem.thumbnail;
            }
            return string.Empty;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            var craftMessage = CraftList.Instance.LoadById(this._craftId);
            if (craftMessage != null)
            {
                return string.Format("{0}", craftMessage.BaseCraft.name);
            }
            return string.Empty;
        }
    }
}
