/*
 * Shows a countdown's progress on a slider: Configure hands the controller's remaining time to the
 * countdown label, each tick writes the remaining time back into the controller and reads its
 * fraction into the slider, and the end of the countdown calls the controller's Complete.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.CellBoard
{
	public class ProgressBarView : MonoBehaviour, IConfigurable<ProgressBarViewController>
	{
		private ProgressBarViewController _controller;

		[SerializeField] private Slider _progressBar;
		[SerializeField] private CountdownLabel _progressTimer;
		
		public void Configure(ProgressBarViewController controller)
		{
			_controller = controller;

			_progressTimer.SetupCountdown(_controller.TimeLeft, UpdateProgressBar, delegate()
			{
				_controller.Complete();
			});
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);

			if (!gameObject.HasComponent<CanvasGroup>())
			{
				return;
			}

			gameObject.GetComponent<CanvasGroup>().interactable = active;
		}

		public void UpdateProgressBar(long timeRemaining)
		{
			_controller.TimeLeft = timeRemaining;
			_progressBar.value = _controller.GetProgress();
		}
	}
}
