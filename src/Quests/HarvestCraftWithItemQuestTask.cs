/*
 * Quest task that counts harvests of crafts. While attached, it listens to the shared
 * harvest-craft-with-item event, and each such event adds one to progress. It reports the
 * harvest-craft task type and sets its change-event mode to never send.
 */
using Belsavel.Core.GameContext;
using Belsavel.Events;

namespace Belsavel.Quests
{
    internal class HarvestCraftWithItemQuestTask : QuestTask
    {
        public HarvestCraftWithItemQuestTask(QuestTaskMessage message, IQuest quest)
            : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(HarvestCraftWithItemIdEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            HarvestCraftWithItemIdEvent ievent = eventReceived as HarvestCraftWithItemIdEvent;
            // Events of any other type return false and leave progress unchanged.
            if (ievent == null)
            {
                return false;
            }
            
            // Adds one per harvest, whichever item the event carries.
            AddToProgress(1);
            return true;
        }
        
        public override void DetachFromEvents()
        {
            // Mirrors AttachToEvents with the same shared event instance.
            EventManager.DetachListenerForEvent(HarvestCraftWithItemIdEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType() {
            return AppQuestTaskType.QuestTaskHarvestCraftWithItem;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
