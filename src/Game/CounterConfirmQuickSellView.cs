/*
 * Quick-sell confirmation view. Configure copies the item thumbnail, name, reward value, count and
 * costs from a data source into its labels. The two tap handlers, wired from UI buttons, raise the
 * favor and social sell events for a subscribing controller such as CounterConfirmViewController.
 */
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CounterConfirmQuickSellView : MonoBehaviour, IConfigurable<ICounterConfirmQuickSellViewDataSource>
    {

        public delegate void CookingQuickSellViewCallback();
        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event CookingQuickSellViewCallback SellFavorTapped = delegate {};
        public event CookingQuickSellViewCallback SellSocialTapped = delegate {};


        [SerializeField]
        Image _itemImage;
        [SerializeField]
        Belsavel.UI.FontController _itemName;
        [SerializeField]
        Belsavel.UI.FontController _itemRewardValue;
        [SerializeField]
        Belsavel.UI.FontController _itemCount;
        [SerializeField]
        Belsavel.UI.FontController _itemFavorCost;
        [SerializeField]
        Belsavel.UI.FontController _itemSocialCost;

        ICounterConfirmQuickSellViewDataSource _dataSource = null;

        public void Configure(ICounterConfirmQuickSellViewDataSource data)
        {
            _dataSource = data;

            _itemImage.AsyncLoadSprite(_dataSource.ItemThumbnail);

            _itemName.text = _dataSource.ItemName;
            // The "{0}" format turns each int into its plain string form. For example, 25 becomes
            // "25".
            _itemRewardValue.text = string.Format("{0}", _dataSource.ItemRewardValue);
            _itemCount.text = string.Format("{0}", _dataSource.ItemCount);
            _itemFavorCost.text = string.Format("{0}", _dataSource.ItemFavorCost);

            // The social cost label is written only while it is active and enabled; otherwise it
            // keeps whatever text it had before.
            if (_itemSocialCost.isActiveAndEnabled)
            {
                _itemSocialCost.text = string.Format("{0}", _dataSource.ItemSocialCost);
            }
        }

        public void OnSellFavorTapped()
        {
            SellFavorTapped();
        }

        public void OnSellSocialTapped()
        {
            SellSocialTapped();
        }
    }
}
