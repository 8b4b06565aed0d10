/*
 * Holds the data for one storage grid cell and the cell view that displays it. The collection
 * controller builds a config for each cell. Configure shows the thumbnail, the amount and an
 * optional delete button. The cell then forwards remove taps and UI selection changes to the
 * controller stored in that config.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class StorageCollectionItemViewConfig
    {
        public bool showDeleteButton;
        public int itemId;
        public string thumbnail;
        public int amount;
        public StorageCollectionViewController controller;
    }

    public class StorageCollectionItemView : MonoBehaviour, ISelectHandler, IDeselectHandler, IConfigurable<StorageCollectionItemViewConfig>, ICollectionViewElement
    {
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _amountLabel;
        [SerializeField] private GameObject _removeButton;

        /// <summary>
        /// Null until Configure runs. Every handler below reads the controller through it, so none
        /// of them may fire before the cell is configured.
        /// </summary>
        private StorageCollectionItemViewConfig _config;

        public void Configure(StorageCollectionItemViewConfig data)
        {
            _config = data;
            _removeButton.SetActive(data.showDeleteButton);
            _itemImage.AsyncLoadSprite(data.thumbnail);
            _amountLabel.text = string.Format("{0}", data.amount);
        }

        /// <summary>
        /// Read by the collection controller to map this cell back to its item id through
        /// GetElementData.
        /// </summary>
        public int Index { get; set; }

        public void OnRemoveItemTapped()
        {
            _config.controller.OnDiscardItemTapped(_config.itemId, _config.amount);
        }

        public void OnSelect(BaseEventData eventData)
        {
            _config.controller.OnSelect(this, transform as RectTransform);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            _config.controller.OnDeselect();
        }
    }
}
