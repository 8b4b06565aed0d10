/*
 * View for the grocer upgrade dialog. It shows the grocer's name, the current and upgraded max
 * stock, and either a buy-all panel with its cost or an upgrade-now panel. Awake subscribes to a
 * show/hide helper, so OnViewShowBegin passes the parts container to the controller to build the
 * part cells. The controller calls Configure again after every model change, and each branch sets
 * all three panels so nothing stale stays visible. The info and close buttons forward to the
 * controller.
 */
using UnityEngine;

using UnityEngine.UI;

using Belsavel.UI;

using Belsavel.Core;

using Belsavel.Game;


namespace Belsavel.Game {

	public class GrocerUpgradeView : MonoBehaviour, Belsavel.Core.IConfigurable<GrocerUpgradeViewController>, IViewEventSubscriber, IViewShowBeginSubscriber {



		[SerializeField]
		private GameObject _buyAllView;

		[SerializeField]
		private GameObject _upgradeNowView;

		[SerializeField]
		private GameObject _partsInfoView;

		[SerializeField]
		private FontController _buyAllCostText;

		[SerializeField]
		private FontController _currentStockText;

		[SerializeField]
		private FontController _upgradeStockText;

		[SerializeField]
		private FontController _headerText;



		[SerializeField]
		private RectTransform _partsContainer;



		private GrocerUpgradeViewController _controller;



		#region Unity lifecycle

		private void Awake()
		{

			// GetOrAddComponent guarantees the helper exists, so OnDestroy's GetComponent finds
			// it.
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);

		}



		private void OnDestroy()
		{

			GetComponent<ViewShowHideHelper>().Unsubscribe(this);

		}

		#endregion



		#region IConfigurable implementation

		public void Configure(GrocerUpgradeViewController controller)

		{

			_controller = controller;



			_headerText.text = _controller.GrocerName;

			_currentStockText.text = _controller.MaxStock.ToString();

			_upgradeStockText.text = _controller.UpgradedMaxStock.ToString();



			if (_controller.NeedsParts) {

				_buyAllView.SetActive(true);

				_upgradeNowView.SetActive(false);

				// The parts info panel is hidden when the missing parts need only currency.
				_partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);

				_buyAllCostText.text = _controller.BuyAllCost.ToString();

			} else {

				_buyAllView.SetActive(false);

				_upgradeNowView.SetActive(true);

				_partsInfoView.SetActive(false);

			}



		}

		#endregion

		#region IViewShowBeginSubscriber implementation
		public void OnViewShowBegin(GameObject view)
		{

			// The controller's pool can create cells only after this supplies the container.
			_controller.InitializeItemViewControllers(_partsContainer);

		}
		#endregion



		#region event callbacks

		public void OnBuyAllTapped()
		{

			_controller.OnBuyAllTapped();

		}



		public void OnUpgradeTapped()
		{

			_controller.OnUpgradeTapped();

		}



		public void OnInfoTapped()
		{

			_controller.OnInfoTapped();

		}



		public void OnClosePressed()
		{

			_controller.CloseDialog();

		}



		/// <summary>
		/// Does the same as OnInfoTapped; both open the parts info dialog.
		/// </summary>
		public void OnInfoPressed()
		{

			_controller.OnInfoTapped();

		}

		#endregion

	}

}
