using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class CurrencyShopConfirmationViewConfig
	{
		public string itemImagePath;
		public int itemAmount;
		public bool isFavor;
	}

    /// <summary>
    /// The confirmation view that gets shown after a user has confirmed and accepted a store deal and it was purchased
    /// correctly.
    /// </summary>
    public class CurrencyShopConfirmationView : MonoBehaviour, IConfigurable<CurrencyShopConfirmationViewConfig>
    {
        [SerializeField] private Image _itemImage;
        [SerializeField]
        FontController _itemPurchased;


		public void Configure (CurrencyShopConfirmationViewConfig config)
        {
			_itemImage.AsyncLoadSprite(config.itemImagePath);

			if (config.isFavor) {
				// The favor and coin confirmations use different format strings, each filled with
				// the amount.
				_itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseFavorAmountConfirmation, config.itemAmount.ToString());
			} else {
				_itemPurchased.text = string.Format(AppSharedStrings.CurrencyPurchaseCurrencyAmountConfirmation, config.itemAmount.ToString());
			}
        }
    }
}
