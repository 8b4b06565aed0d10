namespace Belsavel.Quests
{
    public class AppQuestTaskType : QuestTaskType
    {
        public AppQuestTaskType(int type):
            base(type)
        {
        }


        //game specific
        // these values have to match the quest.quest_task.task_em enum
        public static readonly QuestTaskType QuestTaskCollectIngredient = new QuestTaskType(560);
        /// <summary>
        /// These numbers are wire values. A new entry needs an unused number, and changing one
        /// makes existing tasks resolve to a different type.
        /// </summary>
        public static readonly QuestTaskType QuestTaskPurchaseItem = new QuestTaskType(569);   // Purchase a store item
        public static readonly QuestTaskType QuestTaskDiscovery = new QuestTaskType(564);   // add a new discovery
        public static readonly QuestTaskType QuestTaskHaveDiscovery = new QuestTaskType(577);   // check the number of discoveries
		public static readonly QuestTaskType QuestTaskStartCraftWithItem = new QuestTaskType(631); // cook with an item
        public static readonly QuestTaskType QuestTaskHarvestCraftWithItem = new QuestTaskType(637); //harvest with an item
        public static readonly QuestTaskType QuestTaskTapLootCustomerCTATimes = new QuestTaskType(648); //tap loot customer CTA
    }
}
