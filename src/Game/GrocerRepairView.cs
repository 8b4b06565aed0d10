/*
 * View for the repair dialog. Configure switches between a buy-all state, which shows its cost,
 * and a repair-now state. Awake subscribes to a show/hide helper, so when the dialog starts
 * showing, OnViewShowBegin hands the parts container to the controller to build the part cells.
 * Button callbacks forward to the controller.
 */
using UnityEngine;

using UnityEngine.UI;


using Belsavel.UI;

using Belsavel.Core;

using Belsavel.Game;


namespace Belsavel.Game {
	public class GrocerRepairView : MonoBehaviour, Belsavel.Core.IConfigurable<GrocerRepairViewController>, IViewEventSubscriber, IViewShowBeginSubscriber {

		[SerializeField]
		private GameObject _buyAllButton;

		[SerializeField]
		private GameObject _repairNowButton;

		[SerializeField]
		private GameObject _partsInfoView;

		[SerializeField]
		private FontController _titleText;

		[SerializeField]
		private FontController _descriptionText;

		[SerializeField]
		private FontController _buyAllCostText;

		[SerializeField]
		private RectTransform _partsContainer;



		private GrocerRepairViewController _controller;



		#region Unity lifecycle



		private void Awake()
		{

			// GetOrAddComponent guarantees the helper exists. OnDestroy relies on this, because it
			// uses plain GetComponent.
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);

		}



		private void OnDestroy()
		{

			GetComponent<ViewShowHideHelper>().Unsubscribe(this);

		}

		#endregion



		#region IConfigurable implementation
		public void Configure (GrocerRepairViewController data)
		{

			_controller = data;



			// With parts needed, the buy-all button replaces the repair button. The parts info
			// view is hidden when only currency is missing.
			if (_controller.NeedsParts) {

				_buyAllButton.SetActive(true);
				_repairNowButton.SetActive(false);
				_partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);

				_buyAllCostText.text = string.Format("{0}", _controller.BuyAllCost);

			} else {

				_buyAllButton.SetActive(false);
				_repairNowButton.SetActive(true);
				_partsInfoView.SetActive(false);

			}
		}
		#endregion



		#region IViewShowBeginSubscriber implementation
		public void OnViewShowBegin(GameObject view)
		{

			// The container is passed when showing begins rather than in Configure, so the
			// controller's pool builds cells only once the dialog is being shown.
			_controller.InitializeItemViews(_partsContainer);

		}
		#endregion



		#region UI callbacks

		public void OnBuyAllClicked()
		{

			_controller.OnBuyAll();

		}



		public void OnRepairClicked()
		{

			_controller.OnRepair();

		}



		public void OnPartInfoClicked()
		{

			_controller.OnShowPartInfo();

		}



		public void OnCloseClicked()
		{

			_controller.CloseDialog();

		}

		#endregion

	}

}
