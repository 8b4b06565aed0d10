using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Quests
{
    /// <summary>
    /// One task of a quest, located by quest id and task index.
    /// </summary>
    public interface IQuestTask
	{
        int QuestId { get; }
        int TaskIndex { get; }
        /// <summary>
        /// Cost charged to skip this task.
        /// </summary>
        int SkipCost{get;}
		
		bool IsComplete();
		/// <summary>
		/// Progress is measured against the target; the task is done when progress reaches it.
		/// </summary>
		float GetProgress();
		float GetTarget();
		
        QuestTaskType GetTaskType();
        
		void Start();
        void Stop();

		/// <summary>
		/// Says whether each progress change sends a change event.
		/// </summary>
		bool ShouldSendChangeEventOnProgress();
		
		QuestTaskMessage GetData();
		
		/// <summary>
		/// Brings progress in line with the current game state.
		/// </summary>
		void SyncProgress();
		bool Skip();
		
		// Will wrap progress update and returning bool if progress was different
		void UpdateProgressAndCompleteIfNeeded();
		// Will update and return a bool if progress has been updated
		bool UpdateProgress();
    }
}
