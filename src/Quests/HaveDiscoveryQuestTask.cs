/*
 * A quest task that is met when the crafts learned through the discoveries in its criteria are
 * known recipes. It recomputes progress both on a discovery event and when the game context
 * reports a change under the Discovery key. Progress is stored as 0 or 1 at this task's index in
 * the progress message, and the task's change-event mode is SendOnCompletion.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Game;

namespace Belsavel.Quests
{
	internal class HaveDiscoveryQuestTask : QuestTask
	{


		public HaveDiscoveryQuestTask(QuestTaskMessage message, IQuest quest) : base(message, quest)
		{
		}

		public override void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(DiscoveryEvent.GetSharedEvent(), this);
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}

		public override void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(DiscoveryEvent.GetSharedEvent(), this);
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
		}

		private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey("Discovery") && this.UpdateProgress())
			{
				this.OnTaskProgressed();
			}
		}

		protected override bool HandleReceivedEvent(IEvent eventReceived)
		{
		    DiscoveryEvent discoveryEvent = eventReceived as DiscoveryEvent;
		    if (discoveryEvent == null)
		    {
		        return false;
		    }
			return UpdateProgress();
		}

		public override bool UpdateProgress()
		{
			if (_criteria != null)
			{
				// Progress is 1 only when every item matcher's craft is known; matchers that are
				// not ItemMatcher, or whose discovery teaches no craft, are skipped.
				int discovered = -1;
				foreach (IRequirementMatcher matcher in _criteria)
				{

					ItemMatcher item = matcher as ItemMatcher;
					if (item != null)
					{
						int discoveryID = item.GetValueToCompare();

						AppCraftMessage discoveredCraft = Singleton<DiscoveryManager>.Instance.CraftLearnedByDiscovery(discoveryID);
						if (discoveredCraft == null)
							continue;

						bool known = Singleton<DiscoveryManager>.Instance.IsKnownRecipe(discoveredCraft.BaseCraft.craftId);
						// Once any counted craft is unknown, the value stays at 0. With two
						// crafts, known then unknown gives 1 then 0, while unknown then known
						// gives 0 then 0.
						discovered = (known && discovered != 0) ? 1 : 0;
					}
				}

				// A value of -1 means no matcher was counted, and the stored progress is then left
				// alone. Otherwise the value is written only when it differs, and the true result
				// tells the caller that progress moved.
				if (discovered >= 0 && discovered != _progressMessage.GetProgressForTaskIndex(_taskMessage.taskIndex))
				{
					_progressMessage.SetProgressForTaskIndex(_taskMessage.taskIndex, discovered);
					return true;
				}
			}

			return false;
		}

		public override QuestTaskType GetTaskType()
		{
			return AppQuestTaskType.QuestTaskHaveDiscovery;
		}

		protected override void SetSendChangeEventMode()
		{
			_sendCEMode = SendQTChangeEventMode.SendOnCompletion;
		}
	}
}
