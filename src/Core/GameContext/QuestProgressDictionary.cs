/*
 * Keeps per-quest progress records, keyed by quest id, in the loaded progress map and updates
 * them. Reads go through GetProgressForQuest or the indexer, which return null for an unknown id
 * or when no data is loaded. Every write goes through GetProgressForStartedQuest, which starts the
 * quest on first touch, so completing, expiring, skipping or reporting progress for a
 * never-started quest first creates its record stamped with the current time.
 */
using Belsavel.Core.GameContext;
using Belsavel.Quests;

namespace Belsavel.Core.GameContext
{
	public class QuestProgressDictionary : GameContextModel<QuestProgressMapMessage,QuestProgressDictionary>
	{
		public QuestProgressMessage GetProgressForQuest(int questId)
		{
			if (Data != null && Data.data.ContainsKey(questId)) {
				return Data.data[questId];
			}
			return null;
		}
		
		public void StartQuest(int questId)
		{
			QuestProgressMessage message = new QuestProgressMessage();
			message.startTime = TimeUtils.Now;
			// Overwrites any existing record, so calling this on a started quest resets its
			// progress and start time.
			Data.data[questId] = message;
		}
		
		public void CompleteQuest(int questId)
		{
			QuestProgressMessage message = GetProgressForStartedQuest(questId);
			message.isComplete = true;
		}
		
		public void SetExpired(int questId)
		{
			QuestProgressMessage message = GetProgressForStartedQuest(questId);
			message.isExpired = true;
		}
		
		
		public void SetProgressForQuestTask(IQuestTask questTask)
		{
			int questId = questTask.QuestId;
			QuestProgressMessage message = GetProgressForStartedQuest (questId);
			
			int taskIndex = questTask.TaskIndex;
			float progress = questTask.GetProgress();
			message.SetProgressForTaskIndex(taskIndex, progress);
		}

		public void SkipQuestTask(IQuestTask questTask)
		{
			int questId = questTask.QuestId;
			QuestProgressMessage message = GetProgressForStartedQuest (questId);
			if (message.skippedTaskIds == null) {
				message.skippedTaskIds = new System.Collections.Generic.List<int>();
			}
			// Not checked for duplicates; skipping the same task twice stores its index twice.
			message.skippedTaskIds.Add (questTask.TaskIndex);
		}
		
		QuestProgressMessage GetProgressForStartedQuest(int questId)
		{
			QuestProgressMessage message = this[questId];
			if (message == null) {
				StartQuest(questId);
				message = this[questId];
			}
			return message;
		}
		
		public QuestProgressMessage this[int questId] {
			get { return GetProgressForQuest(questId); }
		}
	}
}
