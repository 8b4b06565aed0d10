/*
 * Lists the tasks of the quest selected in a QuestViewController and carries out each cell's two
 * buttons. The task list is read from that controller on each query. Each QuestTaskItemView is
 * configured from the task's progress, target, skip cost, completion and message. The action
 * button is shown only when the QuestActionManager accepts the message's action. Skipping and
 * performing an action both act on the task at the cell's index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Quests;
using Belsavel.QuestActions;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestTaskCollectionViewController : ICollectionElementDataProvider<IQuestTask>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		
		private QuestViewController _questViewController;
		private QuestTaskCollectionView _taskView;

		public QuestTaskCollectionViewController(QuestTaskCollectionView inView, QuestViewController inController)
		{
			_questViewController = inController;
			_taskView = inView;
		}

		/// <summary>
		/// This is read through on every access, so a change of selected quest shows on the next
		/// reload without building a new controller.
		/// </summary>
		private List<IQuestTask> TaskList { get { return _questViewController.SelectedQuestTasks; } }

		public void ReloadData()
		{
			_taskView.Configure(this);
		}
		
		private void Dismiss()
		{
			
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			QuestTaskItemView taskItemView = element as QuestTaskItemView;
			IQuestTask task = this.GetElementData(element.Index);
			
			QuestTaskMessage taskMessage = task.GetData();
			// A task with no message returns before Configure, so the cell is left as it was.
			if(taskMessage == null)
			{
				return;
			}

			taskItemView.Configure(new QuestTaskItemViewConfig 
				{
					controller = this, 
					taskProgress = task.GetProgress(), 
					taskTarget = task.GetTarget(), 
					skipCost = task.SkipCost, 
					isComplete = task.IsComplete(), 
					imageUrl = taskMessage.image, 
					actionButtonText = taskMessage.actionButtonText, 
					title = taskMessage.text, 
					hint = taskMessage.hint,					
					hasAction = Singleton<QuestActionManager>.Instance.IsValidAction(taskMessage.action)
				}
			);
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			QuestTaskItemView task = element as QuestTaskItemView;
			task.Cleanup();
		}
		
		public int GetElementsCount ()
		{
			return TaskList.Count;
		}
		
		public string GetElementName (int index)
		{
			return "QuestTaskCell";
		}
		
		public string GetStandinName (int index)
		{
			return "----------";
		}
		
		public Size GetElementSize (int index)
		{
			return new Size(730, 140);
		}
		
		public Size GetElementMinSize (int index)
		{
			return new Size(730, 140);
		}
		
		public int GetElementFlexibleWidth (int index)
		{
			return 0;
		}
		
		public int GetElementFlexibleHeight (int index)
		{
			return 0;
		}
		
		public IQuestTask GetElementData(int index)
		{
			return TaskList[index];
		}
		
		public void SkipTaskAtIndex(int index)
		{
			IQuestTask skippedTask = GetElementData(index);
			
			bool success = skippedTask.Skip();
			
			// A failed skip leaves the list unchanged.
			if (!success)
			{
				return;
			}
			
			// A skip that completed the quest took it off the visible list the dialog indexes
			// into: the dialog selects the first quest that remains, as for a quest it does not list.
			if (!_questViewController.ActiveQuests.Exists(quest => quest.Id == skippedTask.QuestId))
			{
				_questViewController.ForceSelectQuestById(-1);
				return;
			}
			
			// The quest is still listed, so reloading redraws its tasks with the skipped task's
			// new state.
			ReloadData();
		}
		
		public void PerformActionForTaskAtIndex(int index)
		{
			IQuestTask task = GetElementData(index);
			QuestTaskMessage taskMessage = task.GetData();

			// The quest view is dismissed before the action runs, and it is dismissed even when
			// the task has no message and no action follows.
			_questViewController.Dismiss();

			if(taskMessage != null)
			{
				Debug.LogFormat("processing action: {0}", taskMessage.action);
				Singleton<QuestActionManager>.Instance.PerformAction(taskMessage.action);
			}
		}
	}
}
