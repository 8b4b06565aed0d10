/*
 * Login prompt view. It shows either a reward panel or a no-reward panel, chosen by the config,
 * and forwards close and login presses to its controller.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game {
	public class FBLoginViewConfig {
		public bool showRewards;
		public int rewardAmount;
		public FBLoginViewController controller;
	}
	
	public class FBLoginView : MonoBehaviour, IConfigurable<FBLoginViewConfig> {
		FBLoginViewController _controller;
		
		[SerializeField] GameObject _rewardView;
		[SerializeField] GameObject _noRewardView;
		
		[SerializeField] FontController _rewardText;
		[SerializeField] FontController _rewardInfoText;
		
		public void Configure(FBLoginViewConfig config) {
			_controller = config.controller;
			
			// Exactly one of the two panels is active after Configure. With rewards, an amount of
			// 50 reads "x50" and is also put into the info string.
			if (config.showRewards) {
				this._rewardView.SetActive(true);
				this._noRewardView.SetActive(false);
				
				this._rewardText.text = "x" + config.rewardAmount;
				this._rewardInfoText.text = string.Format(AppSharedStrings.FBLoginReward, config.rewardAmount);
			}
			else {
				this._rewardView.SetActive(false);
				this._noRewardView.SetActive(true);
			}
		}
		
		#region UI Interaction
		public void OnClosePressed() {
			this._controller.CloseDialog();
		}
		
		public void OnFBLoginPressed() {
			this._controller.FBLogin();
		}
		#endregion
	}
}
