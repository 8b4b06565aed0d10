/*
 * Displays one reward as an amount label and a sprite. The controller instantiates the prefab
 * under its parent, then configures the view from the reward's display text and sprite name.
 * Refresh does nothing while Reward is null. Dismiss destroys the view object and clears the
 * reference, so repeated calls are harmless.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
	public class RewardView : MonoBehaviour, IConfigurable<RewardViewConfig>, ICollectionViewElement
	{
		[SerializeField]
		private FontController _amountLabel;
		[SerializeField]
		private Image _rewardImage;
	
		public void Configure(RewardViewConfig config)
		{
			_amountLabel.text = config.rewardAmountText;
			_rewardImage.AsyncLoadSprite(config.rewardImageURL);
		}
	
		public int Index
		{
			get;
			set;
		}
	}
	
	/// <summary>
	/// Reward view controller
	/// </summary>
	public class RewardViewController : IPoolableViewController
	{
		private	GameObject			_parentObject;
		private	RewardView			_rewardsView;
		string _prefabName;

		public RewardViewController(GameObject parentObject, string prefabName, Belsavel.Rewards.IReward reward)
		{
			_parentObject			=	parentObject;
			_prefabName = prefabName;
			Reward = reward;
		}
		
		/// <summary>
		/// Can only be set from outside; a newly set reward appears only after Refresh runs.
		/// </summary>
		public Belsavel.Rewards.IReward Reward { private get; set; }
		
		public	void	Present()
		{
			ShowView();
		}

		/// <summary>
		/// show the reward view
		/// </summary>
		void ShowView()
		{
			PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, o => {
				_rewardsView = o.GetComponent<RewardView>();
				// Configures as soon as the prefab loads, so a reward passed to the constructor
				// appears without a separate Refresh call.
				Refresh();
			});
		}
		
		public	void	Refresh()
		{
			if (Reward != null)
			{
				var config = new RewardViewConfig
				{
					rewardImageURL = Reward.DisplaySpriteName(),
					rewardAmountText =  Reward.DisplayText()
				};

				_rewardsView.Configure(config);
			}
		}

		public void Dismiss()
		{
			if (_rewardsView != null)
			{
				UnityEngine.Object.Destroy(_rewardsView.gameObject);
				_rewardsView = null;
			}
		}
	}
}
