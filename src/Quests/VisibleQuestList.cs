/*
 * A singleton holding the sorted list of active quests that should appear to the player. It builds
 * the list in Awake. It rebuilds it whenever a quest starts or completes, or when the game context
 * reports a change under the "Quests" key. It removes those event subscriptions on destroy.
 */
using Belsavel.Core.GameContext;
using System.Collections.Generic;

namespace Belsavel.Quests
{
    public class VisibleQuestList : Singleton<VisibleQuestList>
    {
        private List<IQuest> _questList = new List<IQuest>();

        /// <summary>
        /// Returns the live list rather than a copy. Callers therefore see each rebuild, because a
        /// rebuild clears and refills this same instance.
        /// </summary>
        public List<IQuest> QuestList
        {
            get
            {
                return this._questList;
            }
        }

        private void Awake()
        {
            GameContextController.OnGameContextUpdated += this.HandleGameContextUpdated;
            QuestManager.OnQuestComplete += this.OnQuestComplete;
            QuestManager.OnQuestStarted += this.OnQuestStarted;
            this.UpdateQuestList();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameContextController.OnGameContextUpdated -= this.HandleGameContextUpdated;
            QuestManager.OnQuestComplete -= this.OnQuestComplete;
            QuestManager.OnQuestStarted -= this.OnQuestStarted;
        }

        public void SortCurrentQuestList()
        {
            this._questList.Sort(new System.Comparison<IQuest>(QuestInterfaceComparer.QuestInterfaceCompare));
        }

        private void UpdateQuestList()
        {
            this._questList.Clear();
            Dictionary<int, IQuest> activeQuests = Singleton<QuestManager>.Instance.GetActiveQuests();
            foreach (KeyValuePair<int, IQuest> pair in activeQuests)
            {
                IQuest quest = pair.Value;
                // A quest is kept when any one of its visible, guided or tutorial flags is set.
                if (quest.IsVisible || quest.IsGuided || quest.IsTutorial)
                {
                    this._questList.Add(quest);
                }
            }
            this.SortCurrentQuestList();
        }

        private void HandleGameContextUpdated(Dictionary<string, object> keys)
        {
            // Context updates that do not include the quest key are ignored.
            if (keys.ContainsKey("Quests"))
            {
                this.UpdateQuestList();
            }
        }

        private void OnQuestComplete(IQuest quest)
        {
            this.UpdateQuestList();
        }

        private void OnQuestStarted(IQuest quest)
        {
            this.UpdateQuestList();
        }
    }
}
