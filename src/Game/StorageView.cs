/*
 * The storage dialog view. Configure sets the title to current count over capacity and chooses
 * which controls to show. While the upgrade still needs parts, it shows the buy-all button with
 * its cost and, unless only currency is needed, the parts info. Otherwise it shows the upgrade
 * button if an upgrade exists. When the dialog starts showing, it asks the controller to build the
 * parts list and the item grid. Button handlers forward to the controller, and an upgrade tap also
 * fires the storage-increase animation.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    [RequireComponent(typeof(StorageViewShowHideDelegate))]
    public class StorageView : MonoBehaviour, IConfigurable<StorageViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        private StorageViewController _controller;
        private StorageViewShowHideDelegate _showHideDelegate;
        [SerializeField]
        private FontController _storageTitleText;
        [SerializeField]
        private FontController _buyAllText;
        [SerializeField]
        private FontController _upgradeAmountText;
        [SerializeField]
        private FontController _upgradeAmountIncreaseText;
        [SerializeField]
        private StorageCollectionView _collectionView;
        [SerializeField]
        private GameObject _buyAllButton;
        [SerializeField]
        private GameObject _upgradeButton;
        [SerializeField]
        private GameObject _upgradeDescriptionContainer;
        [SerializeField]
        private GameObject _partsInfoView;
        [SerializeField]
        private RectTransform _partsContainer;

        void Awake()
        {
            _showHideDelegate = gameObject.GetRequiredComponent<StorageViewShowHideDelegate>();
            this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(StorageViewController controller)
        {
            _controller = controller;
            // Example: NeedsParts true with NeedsOnlyCurrency true shows buy-all and its cost but
            // no parts info. NeedsParts false with HasUpgrade true shows only the upgrade button.
            if (_controller.NeedsParts)
            {
                _buyAllButton.SetActive(true);
                _upgradeButton.SetActive(false);
                _partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);
                _buyAllText.text = string.Format("{0}", _controller.BuyAllCost);
            }
            else
            {
                _buyAllButton.SetActive(false);
                _upgradeButton.SetActive(_controller.HasUpgrade);
                _partsInfoView.SetActive(false);
            }
            _upgradeDescriptionContainer.SetActive(_controller.HasUpgrade);
            // The increase label starts hidden on every configure; its text is set only when an
            // upgrade is tapped.
            _upgradeAmountIncreaseText.gameObject.SetActive(false);
            _upgradeAmountText.text = string.Format("{0}", _controller.UpgradeCapacity);
            _storageTitleText.text = string.Format("Pantry: {0}/{1}", _controller.CurrentStorageCount, _controller.StorageCapacity);
        }

        #region IViewShowBeginSubscriber implementation
        /// <summary>
        /// The parts pool and the grid are built when showing begins, not in Configure, so the
        /// Configure calls made by Refresh do not create a new grid controller.
        /// </summary>
        public void OnViewShowBegin(UnityEngine.GameObject view)
        {
            _controller.InitializeItemViews(_partsContainer);
            _controller.PresentStorageCollectionView(_collectionView);
        }
        #endregion

        public void OnUpgradeStorageTapped()
        {
            // Computed before the controller performs the upgrade, from the current capacity and
            // the upgrade capacity; for example, capacity 20 with upgrade capacity 30 shows "+10".
            _upgradeAmountIncreaseText.text = string.Format("+{0}", _controller.UpgradeIncreaseCapacity);
            _showHideDelegate.BeginStorageIncrease();
            _controller.OnUpgradeStorageTapped();
        }

        public void OnBuyAllTapped()
        {
            _controller.OnBuyAllTapped();
        }

        public void OnPartInfoClicked()
        {
            _controller.OnShowPartInfo();
        }

        public void OnCloseTapped()
        {
            _controller.OnCloseTapped();
        }
    }
}
