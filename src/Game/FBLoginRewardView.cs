/*
 * Reward dialog view that shows the player's favor total and a reward line. It exposes the two
 * points the coin animation travels between. Close presses go to the controller.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game {
	public class FBLoginRewardViewConfig {
		public int favorAmount;
		public int rewardAmount;
		public FBLoginRewardViewController controller;
	}
	
	public class FBLoginRewardView : MonoBehaviour, IConfigurable<FBLoginRewardViewConfig> {
		FBLoginRewardViewController _controller;
	
		[SerializeField] GameObject _favorHudView;
		[SerializeField] GameObject _favorImageView;
		
		[SerializeField] FontController _favorHudText;
		[SerializeField] FontController _rewardText;
		
		/// <summary>
		/// Adds the local positions of the favor HUD text and the favor HUD view to give the end
		/// point of the coin animation.
		/// </summary>
		public Vector3 FavorHudRectPosition {
			get { return _favorHudText.GetComponent<RectTransform>().transform.localPosition +
										 _favorHudView.GetComponent<RectTransform>().transform.localPosition; }
		}
		
		public Vector3 FavorImageRectPosition {
			get { return _favorImageView.GetComponent<RectTransform>().transform.localPosition; }	
		}
		
		public void Configure (FBLoginRewardViewConfig config) {
			_controller = config.controller;
			
			_favorHudText.text = config.favorAmount.ToString();
			// The reward amount fills the shared confirmation format string.
			_rewardText.text = string.Format(AppSharedStrings.CurrencyPurchaseFavorAmountConfirmation, config.rewardAmount);
		}
		
		#region UI Interaction
		public void OnClosePressed() {
			this._controller.CloseDialog();
		}
		#endregion
	}
}
