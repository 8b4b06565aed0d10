using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;

namespace Belsavel.Game
{
	/// <summary>
	/// The progress slider over a building: its name and picture, how far building has got, the
	/// time left, and the speed-up button with its gem cost. It reads the controller afresh every
	/// frame while shown.
	/// </summary>
	public class AppCellBuildingProgressView : MonoBehaviour, IConfigurable<AppCellBuildingProgressViewController>
	{
		[SerializeField] private Text _itemName;
		[SerializeField] private Image _itemImage;
		[SerializeField] private Slider _progressBar;
		[SerializeField] private Text _timeLeft;
		[SerializeField] private Button _speedUpButton;
		[SerializeField] private Text _speedUpButtonText;

		private AppCellBuildingProgressViewController _controller;

		public void Configure(AppCellBuildingProgressViewController controller)
		{
			_controller = controller;
			_itemName.text = controller.BuildingItemName;
			_itemImage.AsyncLoadSprite(controller.BuildingItemImageName);
			UpdateTimeDependentUI();
		}

		void Update()
		{
			if (_controller != null)
			{
				UpdateTimeDependentUI();
			}
		}

		/// <summary>
		/// Callback of the speed-up button.
		/// </summary>
		public void OnSpeedUpTapped()
		{
			_controller.OnSpeedUpTapped();
		}

		private void UpdateTimeDependentUI()
		{
			_progressBar.value = _controller.GetProgress();
			_timeLeft.text = TimeUtils.FormatInHMS((int)_controller.TimeLeft);
			_speedUpButton.interactable = _controller.SpeedUpEnabled;
			_speedUpButtonText.text = _controller.SpeedUpValue.ToString();
		}
	}
}
