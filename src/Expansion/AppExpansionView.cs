using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;

namespace Belsavel.Expansion
{
	/// <summary>
	/// The slider of an expansion not yet started (AppExpansionViewController): the parts it needs,
	/// Buy All with its gem cost while parts are missing, otherwise Expand, and Preview.
	/// </summary>
	public class AppExpansionView : MonoBehaviour, IConfigurable<AppExpansionViewController>
	{
		[SerializeField] private RectTransform _partsContainer;
		[SerializeField] private GameObject _buyAllButton;
		[SerializeField] private Text _buyAllCostText;
		[SerializeField] private GameObject _expandButton;

		private AppExpansionViewController _controller;

		public void Configure(AppExpansionViewController controller)
		{
			bool firstConfigure = _controller != controller;
			_controller = controller;
			_buyAllButton.SetActive(controller.NeedsParts);
			_expandButton.SetActive(!controller.NeedsParts);
			_buyAllCostText.text = controller.BuyAllCost.ToString();
			if (firstConfigure)
			{
				controller.InitializeItemViews(_partsContainer);
			}
		}

		public void OnExpandClicked()
		{
			_controller.OnExpand();
		}

		public void OnBuyAllClicked()
		{
			_controller.OnBuyAll();
		}

		public void OnPreviewClicked()
		{
			_controller.OnPreview();
		}
	}
}
