/*
 * Handles the "highLightItem" quest command. It reads an item id from the command's second
 * component. If a board cell holds that item, it highlights the cell and centers the camera on it.
 * Otherwise it passes the same components to HighLightItemInMarketAction, which shows the item in
 * the shop. It returns false when the id is missing or the shop fallback fails, and true
 * otherwise.
 */
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.QuestActions;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppHighLightItemQuestAction : IQuestAction
    {
        /// <summary>
        /// Position of the item id in the command components; a command with one component or fewer
        /// has no id and is rejected below.
        /// </summary>
        const int INDEX_OF_ITEM_ID = 1;

        public bool Perform(string[] commandComponents)
        {
            if (commandComponents.Length <= INDEX_OF_ITEM_ID)
            {
                return false;
            }

            // Convert.ToInt32 throws on text that is not an integer rather than returning false.
            int item_id = System.Convert.ToInt32(commandComponents[INDEX_OF_ITEM_ID]);

            Cell itemCell = Cell.GetCellWithItemId(item_id);

            //if item doesn't exist in the map, we highlight the item in the shop, then the shop may create a new instance of it
            if (itemCell == null)
            {
                HighLightItemInMarketAction action = new HighLightItemInMarketAction();
                // The market action parses the same components again, so its failure (no shop
                // category holds the item) becomes this action's failure.
                if (!action.Perform(commandComponents))
                {
                    return false;
                }
            }
            else
            {
                GameActionHighlightTransform highlightAction =
                new GameActionHighlightTransform(itemCell.transform,
                                                 true,
                                                 10f,
                                                 Belsavel.Core.Direction.Down,
                                                 new Vector3());

                GameActionCenterCameraOnTransform centerCameraAction = new GameActionCenterCameraOnTransform(itemCell.transform);

                highlightAction.Execute();
                centerCameraAction.Execute();
            }
            return true;
        }

        public string GetCommand()
        {
            return "highLightItem";
        }

        public QuestActionPriority GetPriority()
        {
            return QuestActionPriority.GameSpecific;
        }
    }
}
