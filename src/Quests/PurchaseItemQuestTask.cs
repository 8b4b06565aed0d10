/*
 * A quest task whose progress is the number of the user's purchased items that match any of its
 * criteria. It recounts on a purchase event and when the game context reports a change under the
 * Board key. It stores the count at this task's index and reports progress only when the count has
 * changed.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Game;

namespace Belsavel.Quests
{
	internal class PurchaseItemQuestTask : QuestTask 
	{
		
		public PurchaseItemQuestTask(QuestTaskMessage message,IQuest quest) : base(message, quest)
		{

		}

		public override void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(PurchaseItemEvent.GetSharedEvent(),this);
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}
		protected override bool HandleReceivedEvent(IEvent eventReceived)
		{
		    PurchaseItemEvent purchaseItemEvent = eventReceived as PurchaseItemEvent;
		    if (purchaseItemEvent == null)
		    {
		        return false;
		    }
			return this.UpdateProgress();
		}

		public override void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(PurchaseItemEvent.GetSharedEvent(),this);
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
		}

		private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey("Board"))
			{
				// A progress change on this path is reported the same way as from an event.
				if (this.UpdateProgress())
				{
					OnTaskProgressed();
				}
			}
		}

		public override bool UpdateProgress()
		{
			int purchasesCount = CountRelevantItems();

			if (purchasesCount != _progressMessage.GetProgressForTaskIndex(_taskMessage.taskIndex))
			{
				_progressMessage.SetProgressForTaskIndex(_taskMessage.taskIndex, purchasesCount);
				return true;
			}
			return false;
		}

		private int CountRelevantItems()
		{
			// One event object is reused as a probe: each purchased item id is set on it and
			// tested against the matchers. The break counts an item once even if several matchers
			// match it. For example, items 4, 7 and 4 with a single matcher for 4 give a count of
			// 2.
			PurchaseItemEvent purchaseItemEvent = new PurchaseItemEvent();
			int count = 0;
			foreach (int itemId in Singleton<AppBoard>.Instance.UserPurchasedItems)
			{
				purchaseItemEvent.ItemId = itemId;
				foreach (IRequirementMatcher matcher in _criteria)
				{
					if (matcher.Matches(purchaseItemEvent))
					{
						++count;
						break;
					}
				}
			}
			return count;
		}

		public override QuestTaskType GetTaskType()
		{
			return AppQuestTaskType.QuestTaskPurchaseItem;
		}

		protected override void SetSendChangeEventMode()
		{
			_sendCEMode = SendQTChangeEventMode.SendOnCompletion;
		}
	}
}
