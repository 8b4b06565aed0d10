/*
 * A quest task that counts craft starts. Each StartCraftWithItemIdEvent it receives adds 1 to
 * progress and returns true to report a change. Unlike the purchase and discovery tasks, it has no
 * game context listener, so progress comes only from events received between AttachToEvents and
 * DetachFromEvents. Its change-event mode is NeverSend.
 */
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Game;

namespace Belsavel.Quests
{
	internal class StartCraftWithItemQuestTask : QuestTask
	{

		public StartCraftWithItemQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
		{
		}

		public override void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(StartCraftWithItemIdEvent.GetSharedEvent(), this);
		}

		protected override bool HandleReceivedEvent(IEvent eventReceived)
		{
		    StartCraftWithItemIdEvent startCraftEvt = eventReceived as StartCraftWithItemIdEvent;
		    if (startCraftEvt == null)
		    {
		        return false;
		    }
			AddToProgress(1);
			return true;
		}

		public override void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(StartCraftWithItemIdEvent.GetSharedEvent(), this);
		}

		public override QuestTaskType GetTaskType()
		{
			return AppQuestTaskType.QuestTaskStartCraftWithItem;
		}

		protected override void SetSendChangeEventMode()
		{
			_sendCEMode = SendQTChangeEventMode.NeverSend;
		}
	}
}
