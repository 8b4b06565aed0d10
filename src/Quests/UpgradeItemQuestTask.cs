/*
 * A quest task that counts item upgrades. Every UpgradeItemEvent received between AttachToEvents
 * and DetachFromEvents adds one to progress, whichever item was upgraded, and change events for
 * this task are never sent.
 */
namespace Belsavel.Quests
{
    using Belsavel.Core.GameContext;
    using Belsavel.Events;

    internal class UpgradeItemQuestTask : QuestTask
    {
        public UpgradeItemQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }

        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(UpgradeItemEvent.GetSharedEvent(), this);
        }

        /// <summary>
        /// Any event that is not an UpgradeItemEvent returns false and leaves progress as it was.
        /// </summary>
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            if (!(eventReceived is UpgradeItemEvent))
            {
                return false;
            }
            base.AddToProgress(1f);
            return true;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(UpgradeItemEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskItemUpgrade;
        }

        protected override void SetSendChangeEventMode()
        {
            base._sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
