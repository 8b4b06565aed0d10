/*
 * Drives the quest-complete slider for one quest. The constructor splits the quest's rewards: an
 * ItemReward only supplies the special thumbnail, and every other reward goes into the grid list.
 * A null quest gives an empty title and image. Present queues ShowView with the
 * ViewPresentationManager. ShowView reuses or creates the slider, configures it, subscribes to its
 * events and shows it. Dismissal pops the presentation queue and unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Quests;
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestCompleteViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		public string QuestTitle { get { return _questName; } }
		public string QuestImage { get { return _questImage; } }
		public string RewardItemThumbnail { get { return _rewardItemThumbnail; } }
		
		private ReusableView _reusableSliderView;
		
		private string _questName;
		private string _questImage;
		private string _rewardItemThumbnail;
		private List<IReward> _questRewards;
		
		public QuestCompleteViewController(IQuest questItem)
		{
			_rewardItemThumbnail = null;	//thumbnail for item reward
			_questRewards = new List<IReward>();
			if(questItem != null)
			{
				_questName = questItem.GetData().title;
				_questImage = questItem.GetData().rewardView.image;
				
				foreach (IReward r in questItem.Rewards)
				{
					// This is an exact type comparison, so only rewards whose runtime type is
					// ItemReward itself count as the item. With several such rewards, the last
					// one's sprite name wins.
					if (r.GetType() == typeof(ItemReward)) 
					{
						_rewardItemThumbnail = r.DisplaySpriteName();
					}
					else 
					{
						_questRewards.Add(r);
					}
				}
			}
			else
			{
				_questName = string.Empty;
				_questImage = string.Empty;
			}
		}
		
		public static void Present(QuestCompleteViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}

		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("QuestCompleteSlider", delegate(ReusableView reusableView) 
				{
				this._reusableSliderView = reusableView;
				QuestCompleteView component = reusableView.GetComponent<QuestCompleteView>();
				component.Configure(this);
				this._reusableSliderView.SubscribeToViewEvents(this);
				this._reusableSliderView.Show();
			});
		}

		public void OnViewDismiss(GameObject view)
		{
			if (Singleton<ViewPresentationManager>.Instance != null)
			{
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
		}
		
		public void CloseSlider()
		{
			if(_reusableSliderView != null)
			{
				_reusableSliderView.Hide();
				// Clearing the reference makes any later CloseSlider call skip the Hide.
				_reusableSliderView = null;
			}
		}
		
		public void PresentCollectionViewController(QuestCompleteCollectionView view)
		{
			QuestCompleteCollectionViewController.Present(new QuestCompleteCollectionViewController(view, _questRewards));
		}
	}
}
