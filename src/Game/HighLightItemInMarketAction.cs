/*
 * Handles the "highLightItemInMarket" command. It finds which shop category slot holds the item id
 * and the item's position within that slot. It then presents the shop opened at that item with
 * highlighting requested. If either lookup misses, it returns false and shows nothing.
 */
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.QuestActions;
using UnityEngine;

namespace Belsavel.Game
{
    public class HighLightItemInMarketAction : IQuestAction
    {
        const int INDEX_OF_ITEM_ID = 1;

        public bool Perform(string[] commandComponents)
        {
            Debug.LogFormat("Perform HighLightItemInMarketAction Action");

            if (commandComponents.Length <= INDEX_OF_ITEM_ID)
            {
                return false;
            }

            int id = System.Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);

            int categoryIndex = Singleton<AppCategorySlotList>.Instance.GetCategorySlotIndexForItemId(id);
            int itemIndex = Singleton<AppCategorySlotList>.Instance.GetItemIndex(categoryIndex, id);

            // Both lookups report -1 for not found. The item index is asked for even when the
            // category lookup already failed, so either -1 stops here before the shop is built.
            if (categoryIndex == -1 || itemIndex == -1)
            {
                return false;
            }

            ShopViewController.Present(new ShopViewController(categoryIndex, itemIndex, true), Belsavel.UI.ViewPresentation.Immediate);

            return true;
        }

        public string GetCommand()
        {
            return "highLightItemInMarket";
        }

        public QuestActionPriority GetPriority()
        {
            return QuestActionPriority.GameSpecific;
        }
    }
}
