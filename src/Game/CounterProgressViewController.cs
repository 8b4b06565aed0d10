/*
 * Controller for the counter progress slider in the HUD view manager. Once configured with a
 * CounterCellBehaviour, it supplies item name, thumbnail, count and fertilize cost, and opens a
 * sell or discard confirmation on tap. ShowView reuses or creates the slider and subscribes for
 * dismissal, and Dismiss hides it. A flag covers a Dismiss that arrives before the slider has
 * loaded. OnViewDismiss unsubscribes and drops the slider reference.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class CounterProgressViewController : IContextualCellViewController ,
		ICounterProgressViewDataSource,
		IConfigurable<MonoBehaviour>,
		IViewEventSubscriber,
		IViewDismissSubscriber
	{

		public CounterProgressViewController() {}

		ReusableView    _reusableSliderView;

		/// <summary>
		/// Set by Dismiss and cleared by ShowView. The load callback reads it so that a slider
		/// finishing its load after Dismiss is hidden right after it is shown.
		/// </summary>
		bool _shouldDismiss;


		public CounterCellBehaviour CounterBehaviour { get; set; }


		public string ItemName
		{
			get { 
				AppItemMessage item = CounterBehaviour.GetSecondaryItem ();
				// With no secondary item on the counter, an empty name is returned instead of
				// dereferencing null; ItemThumbnail does the same.
				if ( item == null ) return string.Empty;

				return item.BaseItem.name; 
			}
		}

		public int ItemCount
		{
			get { return CounterBehaviour.TotalOrderQuantity; }
		}

		public string ItemThumbnail
		{
			get {
				AppItemMessage item = CounterBehaviour.GetSecondaryItem ();
				if ( item == null ) return string.Empty;
                
				return item.CellBoardItem.thumbnail; 
			}
		}

		public int FertilizeCost 
		{
			get { return CounterBehaviour.FertilizeCost (); }
		}


		/// <summary>
		/// Each tap builds a new confirmation controller bound to the same counter behaviour and
		/// queues it for immediate presentation.
		/// </summary>
		public void OnSellTapped()
		{
			CounterConfirmViewController counterConfirmController = 
							new CounterConfirmViewController (
								CounterBehaviour, 
								CounterConfirmViewController.CounterConfirmView.SellConfirmView
							);

			CounterConfirmViewController.Present(counterConfirmController, ViewPresentation.Immediate);
		}

		public void OnDiscardTapped()
		{
			CounterConfirmViewController counterConfirmController = 
						new CounterConfirmViewController (
							CounterBehaviour,
							CounterConfirmViewController.CounterConfirmView.DiscardConfirmView
						);

			CounterConfirmViewController.Present (counterConfirmController, ViewPresentation.Immediate);
		}

		public void Present()
		{
			ShowView();
		}

		void ShowView()
		{
			// Cleared before the request so that an earlier Dismiss does not hide this new
			// showing.
			_shouldDismiss = false;

			ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("CounterProgressSlider",
				(reusableView) => {
					_reusableSliderView = reusableView;

					CounterProgressView progressView = reusableView.GetComponent<CounterProgressView>();
					progressView.Configure(this);

					reusableView.SubscribeToViewEvents(this);
					reusableView.Show();

					// Dismiss if need be
					if ( _shouldDismiss == true ) {
						_reusableSliderView.Hide();
					}
				}
			);
		}

		public void Dismiss()
		{
			_shouldDismiss = true;

			// If the slider has not loaded yet, only the flag is set, and the load callback hides
			// the slider once it arrives.
			if (_reusableSliderView != null) {
				_reusableSliderView.Hide ();
			}
		}

		public void Configure (MonoBehaviour data)
		{
			// The cast throws InvalidCastException when data is not a CounterCellBehaviour.
			CounterBehaviour = (CounterCellBehaviour)data;
		}

		public void OnViewDismiss(GameObject view)
		{

			// Unsubscribing and clearing the reference means a later Dismiss only sets the flag
			// and never touches a slider that was already dismissed.
			_reusableSliderView.UnsubscribeToViewEvents(this);
			_reusableSliderView = null;
		}
	}
}
