/*
 * Quest contract with id, rewards, tasks and display order, read-only state flags and touch time,
 * the QuestMessage data, and start, stop, completion and task lookup operations.
 */
using Belsavel.Core.GameContext;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
	public interface IQuest
	{
		int Id {get;}
		System.Collections.Generic.List<IReward> Rewards{get;}
		System.Collections.Generic.List<IQuestTask> Tasks{get;}
		int DisplayOrderFlag{get;}
		
		// Properties
		bool IsGuided{get;}
		bool IsTutorial{get;}
		/// <summary>
		/// IsNew is the only settable property in this interface; every other property is get-only.
		/// </summary>
		bool IsNew{get;set;}
		bool IsAutoStart{get;}
		bool IsRecurring{get;}
		bool IsCrossPromoQuest{get;}
		bool IsFeatured{get;}
		bool IsTimeDependent{get;}
		
		bool IsComplete{get;}
		bool IsVisible{get;}
		bool IsExpired{get;}
		long LastTouchedTime{get;}
		
		QuestMessage GetData();
		
		void CompleteIfPossible();
		bool CanStart();
		bool CanComplete();
		void OnQuestCompleted();
		
		void Start();
		void Stop();
		void Touch();
		
		IQuestTask	GetTaskWithIndex( int taskIndex );
		long		GetTimeRemaining();
	}
}
