/*
 * Popup content for a stored item's tooltip. Configure loads the get-more thumbnail and shows the
 * get-more name as "From {name}". The get-more button forwards to the controller, which dismisses
 * the tooltip.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class StorageToolTipView : MonoBehaviour, IConfigurable<StorageToolTipViewController>
    {
        private StorageToolTipViewController _controller;
        [SerializeField]
        private Image _itemImage;
        [SerializeField]
        private FontController _itemLabel;
        [SerializeField]
        private GameObject _getMoreButton;

        public void Configure(StorageToolTipViewController controller)
        {
            _controller = controller;
            _itemImage.AsyncLoadSprite(_controller.ItemThumbnail);
            _itemLabel.text = string.Format("From {0}", controller.ItemName);
        }

        public void OnGetMoreTapped()
        {
            _controller.OnGetMoreTapped();
        }
    }
}
