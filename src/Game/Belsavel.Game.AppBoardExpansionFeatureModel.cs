/*
 * Provides the app board's expansion data. Adjacency also requires all prerequisite expansions to
 * be complete, and a user expansion waiting for a click counts as unfinished. When an expansion
 * starts, spend events are broadcast for its quest's coin and item tasks. Finishing an expansion
 * adds a wall tile and a ground block to the board before the base finishing runs.
 * QuestForExpansion scans the quest map for the quest whose reward unlocks a given expansion.
 */
namespace Belsavel.Game
{
    using Belsavel.CellBoard;
    using Belsavel.CellBoard.ChangeEvents;
    using Belsavel.Core;
    using Belsavel.Core.ChangeEvents;
    using Belsavel.Events;
    using Belsavel.Shop;
    using Belsavel.Quests;
    using Belsavel.Expansion;
    using System.Collections.Generic;
    using UnityEngine;

    public class AppBoardExpansionFeatureModel : BoardExpansionFeatureModel, IAppExpansionFeatureDatasource 
    {
        public QuestManager QuestModel {
            get { return QuestManager.Instance; }
        }

        public CurrencyManager CurrencyModel {
            get { return CurrencyManager.Instance; }
        }

        public WallFeatureMessage Walls {
            get { return BoardModel.Walls; }
        }

        public override bool IsAdjacentExpansion(IExpansionMessage expansion)
        {
            if (!base.IsAdjacentExpansion(expansion))
            {
                return false;
            }

            // Casts to AppExpansionMessage, so any other IExpansionMessage passed in throws
            // InvalidCastException.
            if (!HasAllRequiedExpansions((AppExpansionMessage)expansion))
            {
                return false;
            }

            return true;
        }

        protected override bool UserExpansionNotFinished(UserExpansionMessage userExpansion)
        {
            // Both a missing user expansion and one still in NeedClick count as not finished.
            return userExpansion == null || userExpansion.ExpansionState == UserExpansionMessage.UserExpansionState.NeedClick;
        }

        protected override void BroadcastExpansionStartedForQuests(int expansionId)
        {
            IQuest quest = QuestForExpansion(expansionId);
            foreach (var task in quest.Tasks)
            {
                if (task.GetTaskType() == QuestTaskType.QuestTaskSpendCoins)
                {
                    // Coin tasks broadcast their full value as spent on that quest task.
                    EventManager.BroadcastEvent(new SpendCoinsOnQuestEvent(task.GetData().value, task.QuestId, task.TaskIndex));
                }
                else if (task.GetTaskType() == QuestTaskType.QuestTaskSpendInventoryItems)
                {
                    var data = (Belsavel.Core.GameContext.QuestTaskMessage)task.GetData();
                    var numItems = data.value;
                    // Item tasks use the first criterion and are skipped without criteria; unlike
                    // ExpansionItems, an item id of 0 is not filtered out here.
                    if (data.criteria.Length > 0)
                    {
                        var itemId = data.criteria[0].itemId;
                        EventManager.BroadcastEvent(new SpendInventoryItemOnQuestEvent(itemId, numItems, task.QuestId, task.TaskIndex));
                    }
                }
            }

            // The base broadcast runs after the app-specific quest events.
            base.BroadcastExpansionStartedForQuests(expansionId);
        }

        public override void FinishUserExpansion(int expansionId, int groundTileId)
        {
            // add wall tile back in the same position of the one just consumed
            ExpansionMessage baseExpansion = ExpansionListModel.GetExpansionById(expansionId).BaseExpansion;
            // The wall goes at the expansion's server X and Z coordinates.
            WallMessage expansionWallTile = new WallMessage(AppConstants.Instance.ExpansionWallTileItemId,
                                                            baseExpansion.ServerX, baseExpansion.ServerZ,
                                                            0);

            Walls.walls.Add(expansionWallTile);

            GroundBlockMessage expansionGroundTile = new GroundBlockMessage(expansionId, groundTileId);
            Ground.groundBlocks.Add(expansionGroundTile);

            // The cache is cleared after both lists change and before the base call, so later
            // bounding-rect reads include the new wall and ground.
            BoardModel.ClearBoundingRectCache();
            base.FinishUserExpansion(expansionId, groundTileId);
        }

        public IQuest QuestForExpansion(int expansionId)
        {
            Dictionary<int, IQuest> questMap = QuestModel.QuestMap;
            // Returns a NullQuest when nothing matches; if several quests unlock the same id, the
            // first in dictionary enumeration order wins.
            IQuest expansionQuest = new NullQuest();
            foreach (var questMapItem in questMap)
            {
                IQuest quest = questMapItem.Value;

                if (quest.GetData().rewardUnlockExpansionId == expansionId)
                {
                    expansionQuest = quest;
                    break;
                }
            }

            return expansionQuest;
        }

        // -- 'private' methods for App Board expansion feature model
        private bool HasAllRequiedExpansions(AppExpansionMessage expansion)
        {
            // A null array means no prerequisites; an empty array passes too.
            if (expansion.requiredExpansionIds == null)
            {
                return true;
            }

            foreach(var requiredExpansionId in expansion.requiredExpansionIds)
            {
                UserExpansionMessage userRequiredExpansion = UserExpansion(requiredExpansionId);

                // A prerequisite that is missing or not complete blocks the expansion.
                if (userRequiredExpansion == null || !userRequiredExpansion.IsComplete)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
