using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Quests
{
	/// <summary>
	/// Keeps the game's quests. Initialize (called by SharedInit before the offline cache or the
	/// login fills the game context) starts listening to game-context updates; each update that
	/// carries the "Quests" model replaces the quest definitions, and each one that carries them or
	/// the user's "QuestProgress" rebuilds the quests: one quest per definition with one task per
	/// task definition, made from its task type. The quest class and the task classes are found
	/// in the game's code by their constructors (see QuestConstructor, TaskConstructors). The started, unfinished ones are the active
	/// quests; their tasks listen to the game's events. PostQuestMapUpdate starts the quests that
	/// can start and completes those that can complete; completing grants the rewards and starts
	/// what the quest unlocked. Every start, completion and skip is recorded in
	/// QuestProgressDictionary and sent as a change event.
	/// </summary>
	public class QuestManager : Singleton<QuestManager>
	{
		#region Constants
		private const string kQuestsName = "Quests";
		private const string kQuestProgressName = "QuestProgress";
		#endregion

		#region Delegates/Events
		public delegate void QuestDelegate(IQuest quest);
		public delegate void QuestTaskDelegate(IQuestTask task);

		public static event QuestDelegate OnQuestStarted = delegate(IQuest quest) { };
		public static event QuestDelegate OnQuestComplete = delegate(IQuest quest) { };
		public static event QuestTaskDelegate OnQuestTaskProgress = delegate(IQuestTask task) { };
		#endregion

		#region Members
		private Dictionary<int, QuestMessage> _questDefinitions = new Dictionary<int, QuestMessage>();
		private Dictionary<int, IQuest> _questMap = new Dictionary<int, IQuest>();
		private Dictionary<int, IQuest> _activeQuests = new Dictionary<int, IQuest>();
		private ConstructorInfo _questConstructor;
		private Dictionary<QuestTaskType, ConstructorInfo> _taskConstructors;
		#endregion

		#region Properties
		/// <summary>
		/// Every quest of the game context, by quest id.
		/// </summary>
		public Dictionary<int, IQuest> QuestMap
		{
			get { return _questMap; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Safe to call again (a second start reloads the login scene while this object lives on):
		/// the handler is attached once.
		/// </summary>
		public void Initialize()
		{
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
			StopActiveQuests();
			base.OnDestroy();
		}

		/// <summary>
		/// The started quests that are neither complete nor expired, by quest id.
		/// </summary>
		public Dictionary<int, IQuest> GetActiveQuests()
		{
			return _activeQuests;
		}

		/// <summary>
		/// The quest of that id, or null when the game context has none.
		/// </summary>
		public IQuest LoadQuestById(int questId)
		{
			IQuest quest;
			_questMap.TryGetValue(questId, out quest);
			return quest;
		}

		/// <summary>
		/// Brings the active quests up to date (after a level change, a completion or a new quest
		/// map): expires the active quests whose time ran out, starts every quest that can start,
		/// in id order, and completes the active quests whose tasks are all done.
		/// </summary>
		public void PostQuestMapUpdate()
		{
			if (!Singleton<QuestProgressDictionary>.Instance.IsAvailable())
			{
				return;
			}
			foreach (IQuest quest in _activeQuests.Values.ToList())
			{
				if (quest.IsExpired)
				{
					quest.Stop();
					_activeQuests.Remove(quest.Id);
					Singleton<QuestProgressDictionary>.Instance.SetExpired(quest.Id);
				}
			}
			foreach (IQuest quest in _questMap.Values.OrderBy(quest => quest.Id).ToList())
			{
				if (quest.CanStart())
				{
					StartQuest(quest);
				}
			}
			foreach (IQuest quest in _activeQuests.Values.ToList())
			{
				quest.CompleteIfPossible();
			}
		}

		/// <summary>
		/// Called by a quest whose tasks are all done: records and sends the completion, grants the
		/// rewards, tells the listeners and starts what the quest unlocked.
		/// </summary>
		internal void CompleteQuest(IQuest quest)
		{
			quest.Stop();
			_activeQuests.Remove(quest.Id);
			Singleton<QuestProgressDictionary>.Instance.CompleteQuest(quest.Id);
			ChangeEventController.Instance.AddChangeEvent(new CompleteQuestChangeEventMessage(quest.Id));
			quest.OnQuestCompleted();
			OnQuestComplete(quest);
			PostQuestMapUpdate();
		}

		/// <summary>
		/// Called by a task whose progress changed: tells the listeners and completes its quest
		/// when that was the last task to do.
		/// </summary>
		internal void HandleTaskProgress(IQuestTask task)
		{
			OnQuestTaskProgress(task);
			IQuest quest;
			if (_activeQuests.TryGetValue(task.QuestId, out quest))
			{
				quest.CompleteIfPossible();
			}
		}

		private void StartQuest(IQuest quest)
		{
			Singleton<QuestProgressDictionary>.Instance.StartQuest(quest.Id);
			ChangeEventController.Instance.AddChangeEvent(new StartQuestChangeEventMessage(quest.Id));
			_activeQuests[quest.Id] = quest;
			quest.Start();
			OnQuestStarted(quest);
		}

		private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey(kQuestsName))
			{
				QuestMapMessage quests = updatedKeys[kQuestsName] as QuestMapMessage;
				_questDefinitions = (quests != null) ? quests.data : new Dictionary<int, QuestMessage>();
			}
			if (updatedKeys.ContainsKey(kQuestsName) || updatedKeys.ContainsKey(kQuestProgressName))
			{
				RebuildQuests();
			}
		}

		/// <summary>
		/// Makes the quests anew from the definitions and resumes the started, unfinished ones.
		/// </summary>
		private void RebuildQuests()
		{
			StopActiveQuests();
			_questMap = new Dictionary<int, IQuest>();
			if (QuestConstructor == null)
			{
				Debug.LogWarning("The game has no quest class; quests are not loaded");
				return;
			}
			foreach (KeyValuePair<int, QuestMessage> definition in _questDefinitions)
			{
				IQuest quest = (IQuest)QuestConstructor.Invoke(new object[] { definition.Value });
				if (definition.Value.tasks != null)
				{
					foreach (QuestTaskMessage taskMessage in definition.Value.tasks)
					{
						IQuestTask task = MakeTask(taskMessage, quest);
						if (task != null)
						{
							quest.Tasks.Add(task);
						}
					}
				}
				_questMap[definition.Key] = quest;
			}
			QuestProgressDictionary progress = Singleton<QuestProgressDictionary>.Instance;
			if (!progress.IsAvailable())
			{
				return;
			}
			foreach (IQuest quest in _questMap.Values)
			{
				QuestProgressMessage questProgress = progress[quest.Id];
				if (questProgress != null && !questProgress.isComplete && !questProgress.isExpired)
				{
					_activeQuests[quest.Id] = quest;
					quest.Start();
				}
			}
			PostQuestMapUpdate();
		}

		private void StopActiveQuests()
		{
			foreach (IQuest quest in _activeQuests.Values)
			{
				quest.Stop();
			}
			_activeQuests.Clear();
		}

		/// <summary>
		/// A task of the task's type; a type the game has no class for gets the class of
		/// QuestTaskNone (a task that never completes).
		/// </summary>
		private IQuestTask MakeTask(QuestTaskMessage message, IQuest quest)
		{
			ConstructorInfo constructor;
			if (!TaskConstructors.TryGetValue(new QuestTaskType(message.taskType), out constructor)
				&& !TaskConstructors.TryGetValue(QuestTaskType.QuestTaskNone, out constructor))
			{
				return null;
			}
			return (IQuestTask)constructor.Invoke(new object[] { message, quest });
		}

		/// <summary>
		/// The quest class of the game: the IQuest whose constructor takes a QuestMessage; null
		/// when there is none.
		/// </summary>
		private ConstructorInfo QuestConstructor
		{
			get
			{
				if (_questConstructor == null)
				{
					_questConstructor = typeof(IQuest).Assembly.GetTypes()
						.Where(type => typeof(IQuest).IsAssignableFrom(type) && !type.IsAbstract)
						.Select(type => type.GetConstructor(new[] { typeof(QuestMessage) }))
						.FirstOrDefault(constructor => constructor != null);
				}
				return _questConstructor;
			}
		}

		/// <summary>
		/// The task classes of the game (each an IQuestTask whose constructor takes the task's
		/// message and its quest, the game's own AppQuestTaskType kinds included), by the task
		/// type each reports.
		/// </summary>
		private Dictionary<QuestTaskType, ConstructorInfo> TaskConstructors
		{
			get
			{
				if (_taskConstructors == null)
				{
					_taskConstructors = new Dictionary<QuestTaskType, ConstructorInfo>();
					IEnumerable<Type> types = typeof(IQuestTask).Assembly.GetTypes()
						.Where(type => typeof(IQuestTask).IsAssignableFrom(type) && !type.IsAbstract);
					foreach (Type type in types)
					{
						ConstructorInfo constructor = type.GetConstructor(new[] { typeof(QuestTaskMessage), typeof(IQuest) });
						if (constructor != null)
						{
							// A task without data only reports its type.
							IQuestTask probe = (IQuestTask)constructor.Invoke(new object[] { null, null });
							_taskConstructors[probe.GetTaskType()] = constructor;
						}
					}
				}
				return _taskConstructors;
			}
		}
		#endregion
	}
}
