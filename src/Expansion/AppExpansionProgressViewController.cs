using UnityEngine;

using Belsavel.Game;
using Belsavel.UI;

namespace Belsavel.Expansion
{
	/// <summary>
	/// The progress slider over a selected expansion being built: how far it has got, the time
	/// left, and the speed-up button with its gem cost. It reads the expansion afresh, so Configure
	/// must run before Present.
	/// </summary>
	public class AppExpansionProgressViewController : IContextualCellViewController, IViewEventSubscriber, IViewDismissSubscriber
	{
		AppExpansionBehaviour _expansionBehaviour;
		ReusableView _reusableSliderView;
		bool _shouldDismiss;

		public long TimeLeft
		{
			get { return _expansionBehaviour.TimeLeft; }
		}

		public int SpeedUpValue
		{
			get { return _expansionBehaviour.ExpansionModel.FertilizeCost; }
		}

		/// <summary>
		/// Fraction of the building time done, e.g. 900 s left of 3600 gives 0.75.
		/// </summary>
		public float GetProgress()
		{
			int maturity = _expansionBehaviour.ExpansionModel.ExpansionMessage.maturity;
			return maturity > 0 ? 1f - (float)TimeLeft / maturity : 1f;
		}

		public void OnSpeedUpTapped()
		{
			_expansionBehaviour.ExpansionFertilize();
		}

		public void Configure(MonoBehaviour data)
		{
			_expansionBehaviour = (AppExpansionBehaviour)data;
		}

		public void Present()
		{
			// Cleared before the asynchronous create so a Dismiss arriving meanwhile is honoured.
			_shouldDismiss = false;
			ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("ExpansionProgressSlider", delegate(ReusableView reusableView)
			{
				_reusableSliderView = reusableView;
				reusableView.GetComponent<AppExpansionProgressView>().Configure(this);
				_reusableSliderView.SubscribeToViewEvents(this);
				_reusableSliderView.Show();
				if (_shouldDismiss)
				{
					_reusableSliderView.Hide();
				}
			});
		}

		public void Dismiss()
		{
			_shouldDismiss = true;
			if (_reusableSliderView != null)
			{
				_reusableSliderView.Hide();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			_reusableSliderView.UnsubscribeToViewEvents(this);
			_reusableSliderView = null;
		}
	}
}
