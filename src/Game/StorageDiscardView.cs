/*
 * Displays the discard confirmation dialog. Configure fills in the item name, thumbnail and amount
 * from the controller, and the close and discard buttons forward to that controller, which must be
 * configured before either is tapped.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class StorageDiscardView : MonoBehaviour, IConfigurable<StorageDiscardViewController>
    {
        private StorageDiscardViewController _controller;
        [SerializeField] Image _itemImage;
        [SerializeField] FontController _titeLabel;
        [SerializeField] FontController _amountLabel;

        public void Configure(StorageDiscardViewController controller)
        {
            _controller = controller;
            _titeLabel.text = string.Format("{0}", _controller.ItemName);
            _itemImage.AsyncLoadSprite(_controller.Thumbnail);
            _amountLabel.text = string.Format("{0}", _controller.Amount);
        }

        public void OnClosedTapped()
        {
            _controller.OnClosedTapped();
        }

        public void OnDiscardTapped()
        {
            _controller.OnDiscardTapped();
        }
    }
}
