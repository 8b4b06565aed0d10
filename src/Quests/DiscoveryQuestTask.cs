/*
 * Quest task that counts discoveries. While attached, it listens to the shared discovery event,
 * and each such event adds one to progress whatever its contents. It reports the discovery task
 * type and sets its change-event mode to never send.
 */
using Belsavel.Events;
using Belsavel.Core.GameContext;

namespace Belsavel.Quests
{
    internal class DiscoveryQuestTask : QuestTask
    {
        public DiscoveryQuestTask(QuestTaskMessage message, IQuest quest)
            : base(message, quest)
        {
        }
        
        public override void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(DiscoveryEvent.GetSharedEvent(), this);
        }
        
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            DiscoveryEvent ievent = eventReceived as DiscoveryEvent;
            // Events of any other type return false and leave progress unchanged.
            if (ievent == null)
            {
                return false;
            }
            
            // Each event counts as exactly one discovery.
            AddToProgress(1);
            return true;
        }
        
        public override void DetachFromEvents()
        {
            // Mirrors AttachToEvents with the same shared event instance.
            EventManager.DetachListenerForEvent(DiscoveryEvent.GetSharedEvent(), this);
        }

        public override QuestTaskType GetTaskType() {
            return AppQuestTaskType.QuestTaskDiscovery;
        }

        protected override void SetSendChangeEventMode()
        {
            _sendCEMode = SendQTChangeEventMode.NeverSend;
        }
    }
}
