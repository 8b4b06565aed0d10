/*
 * Controls the upgrade dialog for a grocer inventory model. The constructor subscribes to the
 * upgrade model's change event, and any change refreshes the part cell pool and reconfigures the
 * view. The pool delegate serves entries from PartsForUpgrade into the container that the view
 * supplies at show-begin. Buy-all refreshes on success. Upgrade runs UpgradeCellItem and then
 * closes. Dismissal clears the pool, pops the presentation, removes the hidden HUD state and
 * unsubscribes from the model.
 */
using UnityEngine;



using Belsavel.UI;

using Belsavel.Game;



namespace Belsavel.Game {
    public class GrocerUpgradeViewController : 

        IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber {



        private GrocerUpgradeView _upgradeView;

        /// <summary>
        /// Set by InitializeItemViewControllers. MakePoolableViewController needs it, so cells can
        /// be created only after the view starts showing.
        /// </summary>
        private RectTransform _partsContainer;

        private ViewControllerPool<PartsNeededItemViewController> _partsNeededViewControllerPool;



        private GrocerElementInventoryModel _grocerModel;

        private GrocerUpgradeModel _upgradeModel;



        public GrocerUpgradeViewController(GrocerElementInventoryModel inModel)

        {   

            _grocerModel = inModel;



            // Read once here. The controller keeps using this instance for parts, cost and stock.
            _upgradeModel = _grocerModel.UpgradeModel;

            // Attached here and detached only in OnViewDismiss, so the handler stays subscribed
            // until the dialog is dismissed.
            _upgradeModel.UpgradeModelChanged += OnUpgradeModelChanged;



            _partsNeededViewControllerPool = new ViewControllerPool<PartsNeededItemViewController>(this);

        }



        public static void Present(GrocerUpgradeViewController controller, ViewPresentation type)

        {   

            ViewPresentationManager.Instance.Push(controller.ShowView, type);

        }



        private void ShowView() 

        {

            ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerUpgradeDialog", delegate(Dialog dialog) {



                HUDStack.Instance.Push(HUDStack.State.Hidden);



                _upgradeView = dialog.GetComponent<GrocerUpgradeView>();

                _upgradeView.Configure(this);



                dialog.SubscribeToViewEvents(this);

                dialog.Show();

            });

        }



        /// <summary>
        /// Reached from OnUpgradeModelChanged and a successful buy-all. It needs _upgradeView,
        /// which is set in ShowView's callback.
        /// </summary>
        private void Refresh()

        {

            _partsNeededViewControllerPool.Refresh();

            _upgradeView.Configure(this);

        }



        #region IViewEventSubscriber

        public void OnViewDismiss(GameObject view)

        {

            _partsNeededViewControllerPool.Clear();



			if (ViewPresentationManager.Instance != null) {

				ViewPresentationManager.Instance.Pop();

			}

            if (HUDStack.Instance != null) {

                HUDStack.Instance.Remove(HUDStack.State.Hidden);

            }

            // Detached here so later model changes no longer refresh this dismissed dialog.
            _upgradeModel.UpgradeModelChanged -= OnUpgradeModelChanged;



            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);



        }

        #endregion



        #region IViewControllerPoolDelegate implementation
        public PartsNeededItemViewController MakePoolableViewController (int index)
        {

            // The index is expected within 0..PoolCount-1 of PartsForUpgrade.
            return new PartsNeededItemViewController(_partsContainer.gameObject, _upgradeModel.PartsForUpgrade[index], "GrocerPartsNeededItemCell");

        }



        public void RefreshPoolableViewController (PartsNeededItemViewController viewController, int index)
        {

            viewController.Part = _upgradeModel.PartsForUpgrade[index];

            viewController.Refresh();

        }



        public int PoolCount {

            get {

                return _upgradeModel.PartsForUpgrade.Count;

            }

        }
        #endregion



        #region UI callbacks



        public void CloseDialog()
        {

            _upgradeView.GetComponent<Dialog>().Hide();

        }



        public void InitializeItemViewControllers(RectTransform partsContainer)

        {

            _partsContainer = partsContainer;

            _partsNeededViewControllerPool.Refresh();

        }



        private void OnUpgradeModelChanged(GrocerUpgradeModel sender)
        {

            Refresh();

        }

        #endregion



        #region IGrocerUpgradeView



        /// <summary>
        /// These properties are read by GrocerUpgradeView.Configure each time the view is
        /// configured.
        /// </summary>
        public string GrocerName {

            get {

                return _grocerModel.GrocerName;

            }

        }



        public int BuyAllCost {

            get {

                return _upgradeModel.BuyAllCost;

            }

        }



        public bool NeedsParts {

            get {

                return _upgradeModel.NeedsParts;

            }

        }



        public bool NeedsOnlyCurrency {

            get {

                return _upgradeModel.PartsForUpgrade.NeedsOnlyCurrency;

            }

        }



        public int MaxStock {

            get {

                return _grocerModel.MaxStock;

            }

        }



        public int UpgradedMaxStock {

            get {

                return _upgradeModel.UpgradedMaxStock;

            }

        }



        public void OnBuyAllTapped()
        {

            // A false result leaves the dialog unchanged, with no message.
            if (_upgradeModel.BuyAllParts ()) {

                Refresh();

            }

        }
    



        public void OnUpgradeTapped()
        {

            // The dialog closes after UpgradeCellItem whatever its outcome.
            _grocerModel.UpgradeCellItem();

            CloseDialog();

        }



        public void OnInfoTapped()
        {

            PartsInfoViewController.Present(new PartsInfoViewController(), ViewPresentation.Immediate);

        }

        #endregion







    }

}
