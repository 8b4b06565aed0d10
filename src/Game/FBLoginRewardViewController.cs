/*
 * Presents the social-login reward dialog with the current favor total and the SocialPointsCap
 * reward. Closing does not hide the dialog right away. It grants the favor, redraws the total, and
 * plays a coin animation from the favor image to the HUD. The dialog is hidden only when the
 * animation's static completion event fires. Dismissal then pops the presentation, removes the
 * Hidden HUD state and unsubscribes, as the other login dialogs do.
 */
using System.Collections.Generic;
using UnityEngine;

using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Shop;

namespace Belsavel.Game {
	public class FBLoginRewardViewController : IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber {
		private FBLoginRewardView _rewardView;
		
		/// <summary>
		/// These three values are passed unchanged to the coin animation controller.
		/// </summary>
		private float _animationDuration = 0.4f;
		private int _animationMultiplier = 1;
		private int _animationAmount = 4;
		
		// Public method (to present view)
		public static void Present(FBLoginRewardViewController controller, ViewPresentation type) {
			Singleton<ViewPresentationManager> .Instance.Push( controller.ShowView, type, 0f);
		}
		
		void ShowView() {
			ViewManagerRegistry.MainViewManager.Create<Dialog>("FBLoginRewardDialog", delegate(Dialog dialog) {
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
				
				this._rewardView = dialog.GetComponent<FBLoginRewardView>();
				this._rewardView.Configure(new FBLoginRewardViewConfig {
					controller = this,
					favorAmount = Singleton<UserInfo>.Instance.FavorAmount,
					rewardAmount = Singleton<AppConstants>.Instance.SocialPointsCap
				});
				
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		#region IViewEventSubscriber
		public void OnViewHideBegin(GameObject view) {}
		
		public void OnViewDismiss(GameObject view) {
			if (Singleton<ViewPresentationManager>.Instance != null) {
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			if (Singleton<HUDStack>.Instance != null) {
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
			}
			
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		#endregion
		
		#region FBLoginRewardView Interface
		/// <summary>
		/// Currency is added before Configure so the favorAmount read there already includes the
		/// grant.
		/// </summary>
		public void CloseDialog() {
			// Give user some favor, update screen, do animation.. then actually close.
			Singleton<CurrencyManager>.Instance.AddCurrency(Singleton<AppConstants>.Instance.SocialPointsCap,CurrencyManager.CurrencyType.FAVORPOINTS);
			
			this._rewardView.Configure(new FBLoginRewardViewConfig {
				controller = this,
				favorAmount = Singleton<UserInfo>.Instance.FavorAmount,
				rewardAmount = Singleton<AppConstants>.Instance.SocialPointsCap
			});
			
			CurrencyShopAnimatedCoinViewController coinAnimController =
				new CurrencyShopAnimatedCoinViewController(this._rewardView.gameObject,
				                                           true,
				                                           _animationDuration,
				                                           _animationMultiplier,
				                                           _rewardView.FavorImageRectPosition,
				                                           _rewardView.FavorHudRectPosition,
				                                           _animationAmount);
			
			// Subscribes before Present so completion cannot be missed. Because the event is
			// static, OnAnimationComplete removes the handler; otherwise later animations would
			// call it again.
			CurrencyShopAnimatedCoinViewController.OnAnimationComplete += OnAnimationComplete;
			CurrencyShopAnimatedCoinViewController.Present(coinAnimController);
			
			// Stops further input while the animation plays, so another close press cannot rerun
			// CloseDialog and add the favor a second time.
			_rewardView.gameObject.GetComponent<CanvasGroup>().interactable = false;
		}
		
		private void OnAnimationComplete() {
			CurrencyShopAnimatedCoinViewController.OnAnimationComplete -= OnAnimationComplete;
			
			// Hiding leads to OnViewDismiss, which does the cleanup.
			this._rewardView.GetComponent<Dialog>().Hide();
		}
		#endregion
	}
}
