/*
 * A quest task that counts taps. Each TapLootCustomerCTATimesEvent it receives adds 1 to progress
 * and returns true to report a change. It listens to no game context updates, so progress comes
 * only from these events between AttachToEvents and DetachFromEvents. Its change-event mode is
 * NeverSend.
 */
using Belsavel.Core.GameContext;
using Belsavel.Events;

namespace Belsavel.Quests
{
	internal class TapLootCustomerCTATimesQuestTask : QuestTask
	{

		public TapLootCustomerCTATimesQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
		{
		}

		public override void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(TapLootCustomerCTATimesEvent.GetSharedEvent(), this);
		}

		protected override bool HandleReceivedEvent(IEvent eventReceived)
		{
		    TapLootCustomerCTATimesEvent lootTapCountEvt = eventReceived as TapLootCustomerCTATimesEvent;
		    if (lootTapCountEvt == null)
		    {
		        return false;
		    }
			AddToProgress(1);
			return true;
		}

		public override void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(TapLootCustomerCTATimesEvent.GetSharedEvent(), this);
		}

		public override QuestTaskType GetTaskType()
		{
			return AppQuestTaskType.QuestTaskTapLootCustomerCTATimes;
		}

		protected override void SetSendChangeEventMode()
		{
			_sendCEMode = SendQTChangeEventMode.NeverSend;
		}
	}
}
