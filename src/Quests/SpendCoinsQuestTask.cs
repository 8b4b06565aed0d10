namespace Belsavel.Quests
{
    using Belsavel.Core.GameContext;
    using Belsavel.Events;
    using Belsavel.Shop;

    /// <summary>
    /// Quest task that counts coins spent on it (an expansion's coin part). Like the spend-items
    /// task, it takes only the events that name its quest and task index, spends the coins itself
    /// and always sends change events.
    /// </summary>
    internal class SpendCoinsQuestTask : QuestTask
    {
        public SpendCoinsQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(SpendCoinsOnQuestEvent.GetSharedEvent(), this);
        }

        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            SpendCoinsOnQuestEvent spendEvent = eventReceived as SpendCoinsOnQuestEvent;
            if (spendEvent == null)
            {
                return false;
            }
            if ((spendEvent.questId != this.QuestId) || (spendEvent.taskIndex != this.TaskIndex))
            {
                return false;
            }
            // Nothing is counted when the user cannot pay.
            if (!Singleton<CurrencyManager>.Instance.SpendCurrency(spendEvent.coinQuantity, CurrencyManager.CurrencyType.CASH))
            {
                return false;
            }
            base.AddToProgress((float) spendEvent.coinQuantity);
            return true;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(SpendCoinsOnQuestEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskSpendCoins;
        }

        protected override void SetSendChangeEventMode()
        {
            base._sendCEMode = SendQTChangeEventMode.AlwaysSend;
        }
    }
}
