/*
 * Holds one empty QuestMessage and two empty lists, which GetData, Id, Rewards and Tasks hand out.
 * Every other member returns false, 0 or null, or does nothing.
 */
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
	/// <summary>
	/// Stands for "no quest": no tasks, no rewards, an empty definition, never started, never
	/// complete; its lifecycle calls do nothing.
	/// </summary>
	public class NullQuest : IQuest
	{
		private QuestMessage _data = new QuestMessage();
		/// <summary>
		/// Rewards and Tasks return these same list instances, so anything a caller adds stays in
		/// them and is seen by later callers.
		/// </summary>
		private List<IReward> _rewards = new List<IReward>();
		private List<IQuestTask> _tasks = new List<IQuestTask>();

		public int Id { get { return _data.questId; } }
		public List<IReward> Rewards { get { return _rewards; } }
		public List<IQuestTask> Tasks { get { return _tasks; } }
		public int DisplayOrderFlag { get { return 0; } }

		public bool IsGuided { get { return false; } }
		public bool IsTutorial { get { return false; } }
		/// <summary>
		/// The setter discards the value, so IsNew reads false even right after being set to true.
		/// </summary>
		public bool IsNew { get { return false; } set { } }
		public bool IsAutoStart { get { return false; } }
		public bool IsRecurring { get { return false; } }
		public bool IsCrossPromoQuest { get { return false; } }
		public bool IsFeatured { get { return false; } }
		public bool IsTimeDependent { get { return false; } }

		public bool IsComplete { get { return false; } }
		public bool IsVisible { get { return false; } }
		public bool IsExpired { get { return false; } }
		public long LastTouchedTime { get { return 0; } }

		public QuestMessage GetData()
		{
			return _data;
		}

		public void CompleteIfPossible() { }

		public bool CanStart()
		{
			return false;
		}

		public bool CanComplete()
		{
			return false;
		}

		public void OnQuestCompleted() { }

		public void Start() { }
		public void Stop() { }
		public void Touch() { }

		/// <summary>
		/// Returns null for every index rather than throwing, so callers must handle a missing
		/// task.
		/// </summary>
		public IQuestTask GetTaskWithIndex(int taskIndex)
		{
			return null;
		}

		public long GetTimeRemaining()
		{
			return 0;
		}
	}
}
