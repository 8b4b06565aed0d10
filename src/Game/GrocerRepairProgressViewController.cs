/*
 * Shows a reusable progress slider in the HUD view manager for a ResourceShopBehaviour that is
 * under repair. Configure must receive the behaviour before Present, because every property reads
 * from it. Creating the view is asynchronous, so _shouldDismiss records a Dismiss that arrives
 * before the view exists, and the view is hidden right after it is shown. OnViewDismiss drops the
 * view reference so a later Present starts fresh.
 */
using UnityEngine;



using Belsavel.UI;

using Belsavel.Game;





namespace Belsavel.Game {
	public class GrocerRepairProgressViewController : IContextualCellViewController, Belsavel.Core.IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber {



		private ResourceShopBehaviour _behavior;

		private ReusableView _reusableSliderView;

		/// <summary>
		/// True once Dismiss has been requested for the current showing. Reset in ShowView.
		/// </summary>
		private bool _shouldDismiss;



		public long TimeLeft {

			get {

				return _behavior.TimeLeft;

			}

		}



		public float RepairProgress {

			get {

				return _behavior.RepairProgress;

			}

		}



		public int ProratedFertilizeCost {

			get {

				return _behavior.ProratedFertilizeCost;

			}

		}



		public string GrocerName {

			get {

				return _behavior.ItemName;

			}

		}



		#region IContextualCellViewController implementation

		public void Present()
		{

			ShowView();

		}

		#endregion



		private void ShowView()
		{

			// Cleared so that a Dismiss from an earlier showing does not hide this one.
			_shouldDismiss = false;

			ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("GrocerRepairProgressSlider", delegate(ReusableView reusableView) { 

			

				_reusableSliderView = reusableView;

				GrocerRepairProgressView progressView = _reusableSliderView.GetComponent<GrocerRepairProgressView>();

				progressView.Configure(this);				

				_reusableSliderView.SubscribeToViewEvents(this);



				_reusableSliderView.Show();



				// Covers a Dismiss that ran while ReuseOrCreate was pending. At that time
				// _reusableSliderView was still null, so only the flag was set.
				if (_shouldDismiss) {

					_reusableSliderView.Hide();

				}



			});



		}



		public void Dismiss()
		{

			_shouldDismiss = true;

			if (_reusableSliderView != null) {

				_reusableSliderView.Hide();

			}



		}


	
		public void OnFertilizeRepairClicked()
		{

			// The slider stays up when FertilizeRepair returns false.
			if (_behavior.FertilizeRepair()) {

				Dismiss();

			}

		}



		#region IViewEventSubscriber

		public void OnViewDismiss(GameObject view)

		{

			// After this the reference is null, so Dismiss only sets the flag until the next
			// showing.
			_reusableSliderView.UnsubscribeToViewEvents(this);

			_reusableSliderView = null;

		}

		#endregion





		#region IConfigurable implementation

		public void Configure (MonoBehaviour data)
		{

			// Throws InvalidCastException if data is not a ResourceShopBehaviour.
			_behavior = (ResourceShopBehaviour) data;

		}

		#endregion
	}

}
