/*
 * Drives the quest dialog. It tracks which entry of the visible quest list is selected, feeds that
 * quest's data to the view, and builds the list, task and reward controllers once the view hands
 * over its containers. Selecting a quest reconfigures the view and marks a new quest as seen. It
 * then reloads the list and tasks and refreshes the reward pool, which calls back here for the
 * reward count and each reward. Dismissal clears the pool, pops the presentation queue, removes
 * the hidden HUD state, re-sorts the list if any quest was marked seen, and then runs the dismiss
 * callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Rewards;

namespace Belsavel.Game
{
    public class QuestViewController : IViewControllerPoolDelegate<RewardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber, IViewDismissSubscriber
    {
        private QuestListCollectionViewController _questListCollectionViewController;
        private QuestTaskCollectionViewController _taskViewController;
        private QuestView _questView;
        private ViewControllerPool<RewardViewController> _rewardViewControllerPool;
        private Action _onDismissAction;
        /// <summary>
        /// This is an index into ActiveQuests, not a quest id. SelectedQuestId and SelectedQuest
        /// resolve it on every access.
        /// </summary>
        private int _selectedQuestIndex;
        /// <summary>
        /// Set when a quest is marked seen, so that the list is re-sorted only once, on dismiss.
        /// </summary>
        private bool _shouldRefreshQuestListOnDismiss;
        private GameObject _rewardsParent;

        public QuestViewController(Action onDismissAction, int selectedQuestId)
        {
            _onDismissAction = onDismissAction;
            _selectedQuestIndex = FindIndexById(selectedQuestId);

            _rewardViewControllerPool = new ViewControllerPool<RewardViewController>(this);
        }

        public static void Present(QuestViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Dialog>("QuestDialog", dialog =>
            {
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
                _questView = dialog.GetComponent<QuestView>();
                // RefreshQuestView needs _questView, so it must come after the lookup. Its
                // Configure call stores this controller in the view.
                RefreshQuestView();
                _shouldRefreshQuestListOnDismiss = false;
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        /// <summary>
        /// Dismisses the QuestDialog if it is already showing. Doesn't dismiss
        /// task completion dialogs.
        /// </summary>
        public void Dismiss()
        {
            if (_questView != null)
            {
                Dialog dialog = _questView.GetComponent<Dialog>();
                
                if (dialog != null)
                {
                    dialog.Hide();
                }
            }
        }

        public List<IQuest> ActiveQuests
        {
            get { return Singleton<VisibleQuestList>.Instance.QuestList; }
        }

        public int SelectedActiveQuestIndex
        {
            get { return _selectedQuestIndex; }
        }

        public List<IQuestTask> SelectedQuestTasks
        {
            get { return SelectedQuest.Tasks; }
        }

        private int SelectedQuestId
        {
            // With an empty visible list, index 0 is out of range and the List indexer throws.
            get { return ActiveQuests[_selectedQuestIndex].Id; }
        }

        private IQuest SelectedQuest
        {
            // Each read does a fresh lookup by id through the quest manager.
            get { return Singleton<QuestManager>.Instance.LoadQuestById(SelectedQuestId); }
        }

        public void ForceSelectQuestById(int questId)
        {
            OnActiveQuestSelected(FindIndexById(questId));
        }

        public void OnActiveQuestSelected(int index)
        {
            _selectedQuestIndex = index;
            RefreshCurrentQuest();
        }

        private int FindIndexById(int questId)
        {
            // -1 means no quest was chosen, so the first visible quest is selected.
            if (questId == -1)
            {
                return 0;
            }
            else
            {
                int index = 0;
                foreach (IQuest quest in ActiveQuests)
                {
                    if (quest.Id == questId)
                    {
                        return index;
                    }
                    index++;
                }
                // An id that is not in the visible list also falls back to the first entry. For
                // example, id 7 with list ids 3, 5 gives 0.
                return 0;
            }
        }

        private void RefreshCurrentQuest()
        {
            RefreshQuestView();
            // The quest is marked after the view is reconfigured but before the list reloads, so
            // the reloaded list shows it as no longer new.
            if (SelectedQuest.IsNew)
            {
                MarkSelectedQuestSeen();
            }
            RefreshQuestListCollectionViewController();
            RefreshTaskCollectionViewController();
            _rewardViewControllerPool.Refresh();
        }

        private void MarkSelectedQuestSeen()
        {
            if (SelectedQuest.IsNew)
            {
                SelectedQuest.IsNew = false;
                // This can present the quest's intro dialog immediately through
                // QuestUIManager.OnNewQuestSelected.
                Singleton<QuestUIManager>.Instance.OnNewQuestSelected(SelectedQuest);

                _shouldRefreshQuestListOnDismiss = true;
            }
        }

        #region IViewEventSubscriber

        public void OnViewShowBegin(GameObject view)
        {
            // Covers a quest selected before the dialog shows, since the constructor only stores
            // the index.
            if (SelectedQuest.IsNew)
            {
                MarkSelectedQuestSeen();
                RefreshQuestListCollectionViewController();
            }
        }

        public void OnViewDismiss(GameObject view)
        {
            // Check for non-null because Singleton might have been destroyed 
            // at this point
            _rewardViewControllerPool.Clear();
            if (Singleton<ViewPresentationManager>.Instance != null)
            {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            if (Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            }

            // Don't want to refresh quest ui until all the quests have been shown
            // So we will keep track of changes and refresh when quest ui dismisses
            if (_shouldRefreshQuestListOnDismiss)
            {
                Singleton<QuestUIManager>.Instance.OnQuestUIStatusUpdate();
            }

            // The callback runs before unsubscribing. QuestUIManager passes one that clears its
            // stored controller, so the next request creates a new dialog.
            _onDismissAction();
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        #endregion

        private void RefreshQuestView()
        {
            _questView.Configure(new QuestViewConfig
            {
                controller = this,
                questName = SelectedQuest.GetData().title,
                flavorText = SelectedQuest.GetData().detailsView.text,
                questGiverImagePath = SelectedQuest.GetData().detailsView.image
            });
        }

        public void PresentListCollectionViewController(QuestListCollectionView view)
        {
            // A new list controller is built on each show and replaces any earlier one. The
            // Refresh methods below assume it exists.
            _questListCollectionViewController = new QuestListCollectionViewController(view, this);
            _questListCollectionViewController.ReloadData();
        }

        public void PresentTaskCollectionViewController(QuestTaskCollectionView view)
        {
            this._taskViewController = new QuestTaskCollectionViewController(view, this);
            this._taskViewController.ReloadData();
        }

        private void RefreshQuestListCollectionViewController()
        {
            _questListCollectionViewController.ReloadData();
        }

        private void RefreshTaskCollectionViewController()
        {
            _taskViewController.ReloadData();
        }

        public void PresentRewardViewControllers(GameObject rewardsParent)
        {
            _rewardsParent = rewardsParent;
            // The pool was given this controller as its delegate, so it draws on PoolCount and the
            // two methods below.
            _rewardViewControllerPool.Refresh();
        }

        #region IViewControllerPoolDelegate
        /// <summary>
        /// Builds a reward view under the container stored by PresentRewardViewControllers, so that
        /// call must come first. The index runs from 0 to PoolCount - 1.
        /// </summary>
        public RewardViewController MakePoolableViewController(int index)
        {
            IReward reward = SelectedQuest.Rewards[index];
            return new RewardViewController(_rewardsParent, "QuestRewardView", reward);
        }

        public void RefreshPoolableViewController(RewardViewController viewController, int index)
        {
            // Reuses an existing reward view for another reward, for example after the selection
            // changes.
            viewController.Reward = SelectedQuest.Rewards[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            get { return SelectedQuest.Rewards.Count; }
        }
        #endregion
    }
}
