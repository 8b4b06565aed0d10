using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;

namespace Belsavel.Expansion
{
	/// <summary>
	/// The progress slider of an expansion being built: the progress bar, the time left and the
	/// speed-up button with its gem cost, read afresh every frame while shown.
	/// </summary>
	public class AppExpansionProgressView : MonoBehaviour, IConfigurable<AppExpansionProgressViewController>
	{
		[SerializeField] private Slider _progressBar;
		[SerializeField] private Text _timeLeft;
		[SerializeField] private Text _speedUpButtonText;

		private AppExpansionProgressViewController _controller;

		public void Configure(AppExpansionProgressViewController controller)
		{
			_controller = controller;
			UpdateTimeDependentUI();
		}

		void Update()
		{
			if (_controller != null)
			{
				UpdateTimeDependentUI();
			}
		}

		public void OnSpeedUpTapped()
		{
			_controller.OnSpeedUpTapped();
		}

		private void UpdateTimeDependentUI()
		{
			_progressBar.value = _controller.GetProgress();
			_timeLeft.text = TimeUtils.FormatInHMS((int)_controller.TimeLeft);
			_speedUpButtonText.text = _controller.SpeedUpValue.ToString();
		}
	}
}
