/*
 * Shows a repair countdown for a grocer. The CountdownLabel receives the remaining time and two
 * callbacks: one rewrites the name, the speed-up cost and the progress bar on each update, and the
 * other asks the controller to dismiss when the countdown ends. The speed-up button forwards to
 * the controller.
 */
using UnityEngine;


using Belsavel.UI;

using UnityEngine.UI;

using Belsavel.Game;

using Belsavel.Core;


namespace Belsavel.Game {
	public class GrocerRepairProgressView : MonoBehaviour, Belsavel.Core.IConfigurable<GrocerRepairProgressViewController> {



		[SerializeField]
		private Slider _progressBar;

		[SerializeField]
		private CountdownLabel _progressTimer;

		[SerializeField]
		private FontController _speedUpCostLabel;

		[SerializeField]
		private FontController _grocerNameLabel;



		private GrocerRepairProgressViewController _controller;



		#region IConfigurable implementation

		public void Configure(GrocerRepairProgressViewController data)
		{

			_controller = data;

			// The labels and bar are written only from the update callback, not here.
			_progressTimer.SetupCountdown(_controller.TimeLeft, 

			                              UpdateTimeDependentUI,

			                              OnCountdownComplete);

		}

		#endregion



		/// <summary>
		/// The timeLeft argument is not used. Cost and progress are reread from the controller on
		/// each call, so the prorated cost follows the behaviour's current value.
		/// </summary>
		private void UpdateTimeDependentUI(long timeLeft)
		{

			_grocerNameLabel.text = string.Format(AppSharedStrings.OpeningBuilding, _controller.GrocerName);

			_speedUpCostLabel.text = string.Format("{0}", _controller.ProratedFertilizeCost);

			_progressBar.value = _controller.RepairProgress;

		}



		private void OnCountdownComplete()
		{

			_controller.Dismiss();

		}



		public void OnSpeedUpRepairClicked()
		{

			_controller.OnFertilizeRepairClicked();

		}

	}

}
