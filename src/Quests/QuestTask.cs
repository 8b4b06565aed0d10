using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Events;
using Belsavel.Shop;

namespace Belsavel.Quests
{
	/// <summary>
	/// Base of the quest tasks. A started task listens to the game events of its kind; an event
	/// that meets the task's criteria goes to HandleReceivedEvent, and when that reports a change
	/// the progress is recorded (with a change event when the task's mode says so) and the quest
	/// manager is told, which completes the quest once every task is done. Progress lives in the
	/// quest's QuestProgressMessage, by task index.
	/// </summary>
	public abstract class QuestTask : IQuestTask, IEventListener
	{
		#region Members
		protected QuestTaskMessage _taskMessage;
		protected IQuest _quest;
		/// <summary>
		/// The quest's progress record; set when the task starts.
		/// </summary>
		protected QuestProgressMessage _progressMessage;
		/// <summary>
		/// One ItemMatcher per criterion of the task data.
		/// </summary>
		protected List<IRequirementMatcher> _criteria = new List<IRequirementMatcher>();
		protected SendQTChangeEventMode _sendCEMode = SendQTChangeEventMode.NeverSend;
		#endregion

		#region Constructors
		/// <summary>
		/// Message and quest may be null (NotImplementedQuestTask); such a task has index 0 and
		/// quest id 0.
		/// </summary>
		protected QuestTask(QuestTaskMessage message, IQuest quest)
		{
			_taskMessage = message;
			_quest = quest;
			if (message != null && message.criteria != null)
			{
				foreach (QuestTaskCriterionMessage criterion in message.criteria)
				{
					_criteria.Add(new ItemMatcher(criterion.itemId));
				}
			}
			SetSendChangeEventMode();
		}
		#endregion

		#region Properties
		public int QuestId
		{
			get { return _quest != null ? _quest.Id : 0; }
		}

		public int TaskIndex
		{
			get { return _taskMessage != null ? _taskMessage.taskIndex : 0; }
		}

		public int SkipCost
		{
			get { return _taskMessage != null ? _taskMessage.skipCost : 0; }
		}
		#endregion

		#region Abstract
		public abstract void AttachToEvents();
		public abstract void DetachFromEvents();
		/// <summary>
		/// Applies an event that met the criteria; true when the progress changed.
		/// </summary>
		protected abstract bool HandleReceivedEvent(IEvent eventReceived);
		public abstract QuestTaskType GetTaskType();
		/// <summary>
		/// Sets _sendCEMode; called once by the constructor.
		/// </summary>
		protected abstract void SetSendChangeEventMode();
		#endregion

		#region IQuestTask
		/// <summary>
		/// Done when skipped or when the progress reached the target.
		/// </summary>
		public virtual bool IsComplete()
		{
			if (_progressMessage == null)
			{
				return false;
			}
			if (_progressMessage.skippedTaskIds != null && _progressMessage.skippedTaskIds.Contains(TaskIndex))
			{
				return true;
			}
			return GetProgress() >= GetTarget();
		}

		public float GetProgress()
		{
			return _progressMessage != null ? _progressMessage.GetProgressForTaskIndex(TaskIndex) : 0;
		}

		/// <summary>
		/// The task's value, unless the progress record holds a custom target for it.
		/// </summary>
		public float GetTarget()
		{
			if (_progressMessage != null)
			{
				float customTarget = _progressMessage.GetCustomTargetForTaskIndex(TaskIndex);
				if (customTarget > 0)
				{
					return customTarget;
				}
			}
			return _taskMessage != null ? _taskMessage.value : 0;
		}

		/// <summary>
		/// Reads the quest's progress record (QuestManager has started the quest), listens to the
		/// task's events and brings a recounted progress up to date.
		/// </summary>
		public void Start()
		{
			_progressMessage = Singleton<QuestProgressDictionary>.Instance[QuestId];
			AttachToEvents();
			SyncProgress();
		}

		public void Stop()
		{
			DetachFromEvents();
		}

		public bool ShouldSendChangeEventOnProgress()
		{
			switch (_sendCEMode)
			{
				case SendQTChangeEventMode.AlwaysSend:
					return true;
				case SendQTChangeEventMode.SendOnCompletion:
					return IsComplete();
				default:
					return false;
			}
		}

		public QuestTaskMessage GetData()
		{
			return _taskMessage;
		}

		/// <summary>
		/// Recounts the progress from the game state, without notifying anyone.
		/// </summary>
		public void SyncProgress()
		{
			UpdateProgress();
		}

		/// <summary>
		/// Completes the task for its skip cost in favor points: false when it is already done or
		/// the user cannot afford it.
		/// </summary>
		public bool Skip()
		{
			if (_progressMessage == null || IsComplete())
			{
				return false;
			}
			if (!Singleton<CurrencyManager>.Instance.SpendCurrency(SkipCost, CurrencyManager.CurrencyType.FAVORPOINTS))
			{
				return false;
			}
			ChangeEventController.Instance.AddChangeEvent(new SkipQuestTaskChangeEventMessage(QuestId, TaskIndex, SkipCost));
			Singleton<QuestProgressDictionary>.Instance.SkipQuestTask(this);
			Singleton<QuestManager>.Instance.HandleTaskProgress(this);
			return true;
		}

		public void UpdateProgressAndCompleteIfNeeded()
		{
			if (UpdateProgress())
			{
				OnTaskProgressed();
			}
		}

		/// <summary>
		/// Tasks counted from events have nothing to recount.
		/// </summary>
		public virtual bool UpdateProgress()
		{
			return false;
		}
		#endregion

		#region IEventListener
		/// <summary>
		/// Events reach a task only while it is not done and only when they meet its criteria.
		/// </summary>
		public void OnEventReceived(IEvent eventReceived)
		{
			if (_progressMessage == null || IsComplete() || !MatchesCriteria(eventReceived))
			{
				return;
			}
			if (HandleReceivedEvent(eventReceived))
			{
				OnTaskProgressed();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds to the progress, up to the target.
		/// </summary>
		protected void AddToProgress(float amount)
		{
			float progress = System.Math.Min(GetProgress() + amount, GetTarget());
			_progressMessage.SetProgressForTaskIndex(TaskIndex, progress);
		}

		/// <summary>
		/// Records the progress, sends it when the task's mode says so and tells the quest manager.
		/// </summary>
		protected void OnTaskProgressed()
		{
			Singleton<QuestProgressDictionary>.Instance.SetProgressForQuestTask(this);
			if (ShouldSendChangeEventOnProgress())
			{
				ChangeEventController.Instance.AddChangeEvent(new QuestTaskProgressChangeEventMessage(QuestId, TaskIndex, GetProgress()));
			}
			Singleton<QuestManager>.Instance.HandleTaskProgress(this);
		}

		/// <summary>
		/// With no criteria every event counts; an event that is not matchable cannot be told
		/// apart, so it counts too. Otherwise one matching criterion is enough.
		/// </summary>
		private bool MatchesCriteria(IEvent eventReceived)
		{
			IMatchable matchable = eventReceived as IMatchable;
			if (_criteria.Count == 0 || matchable == null)
			{
				return true;
			}
			foreach (IRequirementMatcher matcher in _criteria)
			{
				if (matcher.Matches(matchable))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
