/*
 * A quest task that advances when the player spends inventory items on this exact quest task. It
 * listens for the shared spend event and ignores events aimed at another quest or task index. For
 * a matching event it removes the spent quantity from board storage and adds that same quantity to
 * progress, and its change event is always sent.
 */
namespace Belsavel.Quests
{
    using Belsavel.CellBoard;
    using Belsavel.Core.GameContext;
    using Belsavel.Events;

    internal class SpendInventoryItemQuestTask : QuestTask
    {
        public SpendInventoryItemQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(SpendInventoryItemOnQuestEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            SpendInventoryItemOnQuestEvent spendEvent = eventReceived as SpendInventoryItemOnQuestEvent;
            if (spendEvent == null)
            {
                return false;
            }
            // Both the quest id and the task index must match, because every task of this type
            // receives the same shared spend event.
            if ((spendEvent.questId != this.QuestId) || (spendEvent.taskIndex != this.TaskIndex))
            {
                return false;
            }
            BoardStorageManager.Instance.UnstoreItem(spendEvent.itemId, spendEvent.itemQuantity);
            base.AddToProgress((float) spendEvent.itemQuantity);
            return true;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(SpendInventoryItemOnQuestEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskSpendInventoryItems;
        }

        protected override void SetSendChangeEventMode()
        {
            base._sendCEMode = SendQTChangeEventMode.AlwaysSend;
        }
    }
}
