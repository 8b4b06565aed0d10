/*
 * A quest task that counts craft starts. Each StartCraftEvent received while attached adds one to
 * progress, whichever craft was started, and change events for this task are never sent.
 */
namespace Belsavel.Quests
{
    using Belsavel.Core.GameContext;
    using Belsavel.Events;

    internal class StartCraftQuestTask : QuestTask
    {
        public StartCraftQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
        {
        }
        
        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(StartCraftEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            // Events of any other type leave progress unchanged and return false.
            if (!(eventReceived is StartCraftEvent))
            {
                return false;
            }
            // For example, three craft starts give a progress of 3.
            base.AddToProgress(1f);
            return true;
        }

        public override void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(StartCraftEvent.GetSharedEvent(), this);
        }
        
        public override QuestTaskType GetTaskType()
        {
            return QuestTaskType.QuestTaskStartCraft;
        }

        protected override void SetSendChangeEventMode()
        {
            base._sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
