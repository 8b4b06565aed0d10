/*
 * Turns quest events into a three-state indicator. A task progressing on a quest that cannot yet
 * complete adds the quest id to a set and sets InProgress. Progress on a completable quest removes
 * its id, and if the set is then empty the status resets to None, even from HasNew. A started
 * quest sets HasNew unless the status is InProgress. Clear empties the set and resets the status.
 */
using System.Collections.Generic;
using Belsavel.Quests;

namespace Belsavel.Game
{
	public class QuestArrowModel
	{
		public enum QuestStatus
		{
			None,
			InProgress,
			HasNew
		}

		private QuestStatus _questStatus;

		private HashSet<int> _pendingInProgressQuestIds = new HashSet<int>();

		public QuestArrowModel()
		{
		}

		public QuestStatus CurrentQuestStatus
		{
			get
			{
				return this._questStatus;
			}
		}

		public void OnQuestProgress(IQuestTask task)
		{
			IQuest quest = Singleton<QuestManager>.Instance.LoadQuestById(task.QuestId);
			if (quest == null)
			{
				return;
			}

			if (quest.CanComplete())
			{
				_pendingInProgressQuestIds.Remove(task.QuestId);
				if (_pendingInProgressQuestIds.Count == 0)
				{
					_questStatus = QuestArrowModel.QuestStatus.None;
				}
			}
			else
			{
				_pendingInProgressQuestIds.Add(task.QuestId);
				_questStatus = QuestArrowModel.QuestStatus.InProgress;
			}
		}

		public void OnQuestStarted(IQuest quest)
		{
			if (_questStatus != QuestStatus.InProgress)
				_questStatus = QuestStatus.HasNew;
		}

		public void Clear()
		{
			_pendingInProgressQuestIds.Clear();
			_questStatus = QuestStatus.None;
		}
	}
}
