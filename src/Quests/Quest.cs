using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Rewards;

namespace Belsavel.Quests
{
	/// <summary>
	/// A quest of the game context: its definition (QuestMessage), the tasks QuestManager made for
	/// it and the rewards the definition names. Its state (started, complete, expired, task
	/// progress) is the user's QuestProgressMessage for its id.
	/// </summary>
	public class Quest : IQuest
	{
		#region Constants
		/// <summary>
		/// Bit of QuestMessage.flags that marks a quest promoting another game.
		/// </summary>
		private const int kCrossPromoFlag = 1;
		#endregion

		#region Members
		private QuestMessage _data;
		private List<IQuestTask> _tasks = new List<IQuestTask>();
		private List<IReward> _rewards;
		private long _lastTouchedTime;
		#endregion

		#region Constructors
		public Quest(QuestMessage data)
		{
			_data = data;
		}
		#endregion

		#region Properties
		public int Id
		{
			get { return _data.questId; }
		}

		/// <summary>
		/// Made on first use (the item lists the rewards read are loaded by then): one reward per
		/// amount, item or unlock the definition names.
		/// </summary>
		public List<IReward> Rewards
		{
			get
			{
				if (_rewards == null)
				{
					RewardDescriptor descriptor = new RewardDescriptor
					{
						Cash = _data.rewardCash,
						Cash2 = _data.rewardSecondary,
						Experience = _data.rewardExperience,
						FavorPoints = _data.rewardFavorPoints,
						Food = _data.rewardFood,
						Stars = _data.rewardStars,
						Energy = _data.rewardEnergy,
						ItemId = _data.rewardItemId,
						ItemQuantity = Math.Max(1, _data.rewardItemQuantity),
						UnlockItemId = _data.rewardUnlockItemId,
						UnlockCraftId = _data.rewardUnlockCraftId,
						UnlockExpansionId = _data.rewardUnlockExpansionId
					};
					_rewards = RewardFactory.GetFactory().MakeRewardsWithDescriptor(descriptor);
				}
				return _rewards;
			}
		}

		public List<IQuestTask> Tasks
		{
			get { return _tasks; }
		}

		public int DisplayOrderFlag
		{
			get { return _data.displayPriority; }
		}

		public bool IsGuided
		{
			get { return _data.customType == (int)QuestMessage.CustomType.Guided; }
		}

		public bool IsTutorial
		{
			get { return _data.customType == (int)QuestMessage.CustomType.Tutorial; }
		}

		/// <summary>
		/// Kept as the quest's seen flag, so a quest stays new until the player has looked at it.
		/// </summary>
		public bool IsNew
		{
			get { return !SeenFlagManager.HasSeen(Id.ToString(), SeenFlagType.Quest); }
			set { SeenFlagManager.MarkSeen(Id.ToString(), SeenFlagType.Quest, !value); }
		}

		public bool IsAutoStart
		{
			get { return _data.customType == (int)QuestMessage.CustomType.HiddenAutoStart; }
		}

		public bool IsRecurring
		{
			get { return _data.customType == (int)QuestMessage.CustomType.Recurring; }
		}

		public bool IsCrossPromoQuest
		{
			get { return (_data.flags & kCrossPromoFlag) != 0; }
		}

		public bool IsFeatured
		{
			get { return _data.customType == (int)QuestMessage.CustomType.Featured; }
		}

		public bool IsTimeDependent
		{
			get { return _data.timeLimit > 0 || _data.expirationTime > 0; }
		}

		public bool IsComplete
		{
			get
			{
				QuestProgressMessage progress = Progress;
				return progress != null && progress.isComplete;
			}
		}

		/// <summary>
		/// The hidden kinds run without a place in the quest log.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return _data.customType != (int)QuestMessage.CustomType.HiddenTrigger
					&& _data.customType != (int)QuestMessage.CustomType.HiddenTriggerNoPopup
					&& _data.customType != (int)QuestMessage.CustomType.HiddenAutoStart;
			}
		}

		/// <summary>
		/// Marked expired, or a time-dependent quest whose time has run out.
		/// </summary>
		public bool IsExpired
		{
			get
			{
				QuestProgressMessage progress = Progress;
				if (progress != null && progress.isExpired)
				{
					return true;
				}
				return IsTimeDependent && GetTimeRemaining() <= 0;
			}
		}

		public long LastTouchedTime
		{
			get { return _lastTouchedTime; }
		}

		private QuestProgressMessage Progress
		{
			get { return Singleton<QuestProgressDictionary>.Instance[Id]; }
		}
		#endregion

		#region Methods
		public QuestMessage GetData()
		{
			return _data;
		}

		public void CompleteIfPossible()
		{
			if (CanComplete())
			{
				Singleton<QuestManager>.Instance.CompleteQuest(this);
			}
		}

		/// <summary>
		/// Not started yet, released and not expired, within the user's level range, and its
		/// parents complete: all of parentIds, and one of orParentIds when there are any.
		/// </summary>
		public bool CanStart()
		{
			if (Progress != null || IsExpired)
			{
				return false;
			}
			if (_data.releaseTime > TimeUtils.Now)
			{
				return false;
			}
			int level = Singleton<UserInfo>.Instance.Level;
			if (level < _data.minLevel || (_data.maxLevel > 0 && level > _data.maxLevel))
			{
				return false;
			}
			if (_data.parentIds != null)
			{
				foreach (int parentId in _data.parentIds)
				{
					if (!IsQuestComplete(parentId))
					{
						return false;
					}
				}
			}
			if (_data.orParentIds != null && _data.orParentIds.Length > 0)
			{
				return Array.Exists(_data.orParentIds, IsQuestComplete);
			}
			return true;
		}

		/// <summary>
		/// Started, not complete nor expired, and every task done.
		/// </summary>
		public bool CanComplete()
		{
			if (Progress == null || IsComplete || IsExpired)
			{
				return false;
			}
			return _tasks.TrueForAll(task => task.IsComplete());
		}

		/// <summary>
		/// Grants the rewards.
		/// </summary>
		public void OnQuestCompleted()
		{
			foreach (IReward reward in Rewards)
			{
				reward.Apply();
			}
		}

		public void Start()
		{
			foreach (IQuestTask task in _tasks)
			{
				task.Start();
			}
		}

		public void Stop()
		{
			foreach (IQuestTask task in _tasks)
			{
				task.Stop();
			}
		}

		public void Touch()
		{
			_lastTouchedTime = TimeUtils.Now;
		}

		public IQuestTask GetTaskWithIndex(int taskIndex)
		{
			if (taskIndex < 0 || taskIndex >= _tasks.Count)
			{
				return null;
			}
			return _tasks[taskIndex];
		}

		/// <summary>
		/// Seconds until the expiration time or the end of the time limit (counted from the start),
		/// whichever comes first, and never below 0; long.MaxValue when neither applies.
		/// </summary>
		public long GetTimeRemaining()
		{
			long remaining = long.MaxValue;
			long now = TimeUtils.Now;
			if (_data.expirationTime > 0)
			{
				remaining = _data.expirationTime - now;
			}
			QuestProgressMessage progress = Progress;
			if (_data.timeLimit > 0 && progress != null)
			{
				remaining = Math.Min(remaining, progress.startTime + _data.timeLimit - now);
			}
			return Math.Max(0, remaining);
		}

		private static bool IsQuestComplete(int questId)
		{
			QuestProgressMessage progress = Singleton<QuestProgressDictionary>.Instance[questId];
			return progress != null && progress.isComplete;
		}
		#endregion
	}
}
