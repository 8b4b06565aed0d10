/*
 * Supplies the reward grid of the quest-complete slider. Present configures the bound view with
 * this controller, and the controller then answers the collection view's queries. There is one
 * element per reward in the given list, every element uses the same prefab name, and the size is
 * read from the view's GridLayoutGroup cell size. OnSetupElement fills each RewardView with its
 * reward's display text and sprite name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestCompleteCollectionViewController : ICollectionElementDataProvider<IReward>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{
		
		private QuestCompleteCollectionView _questCompleteCollectionView;
		private List<IReward> _rewards;
		
		public QuestCompleteCollectionViewController(QuestCompleteCollectionView inView, List<IReward> inRewards)
		{
			_questCompleteCollectionView = inView;
			_rewards = inRewards;
		}
		
		public static void Present(QuestCompleteCollectionViewController controller)
		{
			controller.ShowView();
		}
		
		private void ShowView()
		{
			_questCompleteCollectionView.Configure(this);
		}
		
		private void Dismiss()
		{
			
		}
		
		public void OnSetupElement(ICollectionViewElement element)
		{
			// The prefab named by GetElementName is expected to carry RewardView. The element's
			// Index picks the reward from the list passed to the constructor.
			RewardView rewardView = element as RewardView;
			IReward rewardData = this.GetElementData(element.Index);

			RewardViewConfig config = new RewardViewConfig();
			config.rewardAmountText = rewardData.DisplayText();
			config.rewardImageURL = rewardData.DisplaySpriteName();
			rewardView.Configure(config);

		}
		
		public void OnCleanupElement(ICollectionViewElement element)
		{
			
		}

		public int GetElementsCount ()
		{
			return _rewards.Count;
		}

		public string GetElementName (int index)
		{
			return "QuestCompleteSliderRewardElement";
		}

		public string GetStandinName (int index)
		{
			return "------------------";
		}

		public Size GetElementSize (int index)
		{
			// Size and minimum size are both the layout's cell size, and flexible width and height
			// are 0, so every cell is exactly one grid cell.
			Vector2 cellSize = _questCompleteCollectionView.Layout.cellSize;
			return new Size(cellSize.x, _questCompleteCollectionView.Layout.cellSize.y);
		}

		public Size GetElementMinSize (int index)
		{
			Vector2 cellSize = _questCompleteCollectionView.Layout.cellSize;
			return new Size(cellSize.x, _questCompleteCollectionView.Layout.cellSize.y);
		}

		public int GetElementFlexibleWidth (int index)
		{
			return 0;
		}

		public int GetElementFlexibleHeight (int index)
		{
			return 0;
		}

		public IReward GetElementData(int index)
		{
			return _rewards[index];
		}
	}
}
