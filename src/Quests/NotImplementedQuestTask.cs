/*
 * Provides a quest task that never completes: it subscribes to no events, returns true for any
 * event it is handed, and reports QuestTaskNone as its type.
 */
using Belsavel;
using Belsavel.Events;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Quests
{
	public class NotImplementedQuestTask : QuestTask
	{
        public NotImplementedQuestTask() : this(null, null) { }

        public NotImplementedQuestTask(Belsavel.Core.GameContext.QuestTaskMessage message, IQuest quest)  : base(message, quest) {}

        /// <summary>
        /// Always false, whatever events have been received.
        /// </summary>
        public override bool IsComplete()
        {
            return false;
        }
		
        public override void AttachToEvents()
        {
		}

        /// <summary>
        /// Returns true without reading the event and changes no state, so IsComplete stays false.
        /// </summary>
        protected override bool HandleReceivedEvent(IEvent eventReceived)
        {
            return true;
        }

        public override void DetachFromEvents()
        {
		}
		
		public override QuestTaskType GetTaskType()
		{
			return QuestTaskType.QuestTaskNone;
		}

        /// <summary>
        /// Left empty, so this task sets no change-event mode.
        /// </summary>
        protected override void SetSendChangeEventMode()
        {
           
        }
	}
}
