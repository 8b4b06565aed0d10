/*
 * Quest task that counts collected ingredients. While attached, it listens to the shared
 * collect-ingredient event. Each event of that type adds its Quantity to the task's progress. It
 * reports the collect-ingredient task type and sets its change-event mode to never send.
 */
using Belsavel.Events;
using Belsavel.Core.GameContext;

namespace Belsavel.Quests
{
    internal class CollectIngredientQuestTask : QuestTask
    {
        public CollectIngredientQuestTask(QuestTaskMessage message, IQuest quest)
            : base(message, quest)
        {
        }
        
        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(CollectIngredientEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            CollectIngredientEvent ievent = eventReceived as CollectIngredientEvent;
            // Events of any other type are rejected with false and leave progress unchanged.
            if (ievent == null)
            {
                return false;
            }
            
            // Progress grows by the event's quantity, so one collection of three ingredients
            // counts as three.
            AddToProgress(ievent.Quantity);
            return true;
        }
        
        public override void DetachFromEvents()
        {
            // Detaches from the same shared event instance that AttachToEvents used.
            EventManager.DetachListenerForEvent(CollectIngredientEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType() {
            return AppQuestTaskType.QuestTaskCollectIngredient;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
