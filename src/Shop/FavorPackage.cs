/*
 * Wraps a StoreProduct as a shop item that sells gems (favor points) for real money. Name, price
 * and reward come straight from the product. Purchase runs the store purchase, and only in that
 * purchase's success callback does it credit RewardAmount favor points and report the success
 * message.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Belsavel.Shop
{
    public class FavorPackage : ICurrencyShopItem
    {
        private StoreProduct _storeProduct;

        public FavorPackage(StoreProduct storeProduct)
        {
            _storeProduct = storeProduct;
        }

        public string Name { get { return _storeProduct.Title; } }
        public int Price
        {
            get
            {
                // The price is in hundredths: "4.99" gives 499. Parsing uses the invariant culture,
                // and a string that fails to parse leaves 0.
                float result = 0f;
                float.TryParse(_storeProduct.Price, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                return Mathf.RoundToInt(result * 100f);
            }
        }
        /// <summary>
        /// The currency code and raw price string are joined with no separator, so "USD" and "4.99"
        /// give "USD4.99".
        /// </summary>
        public string PriceString { get { return _storeProduct.CurrencyCode + _storeProduct.Price; } }
        public int RewardAmount { get { return _storeProduct.Amount; } }
        /// <summary>
        /// Gem packages have no item, so the id is always 0.
        /// </summary>
        public int ItemId { get { return 0; } }

        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            _storeProduct.Purchase(() => {
                // The gems are credited before successCallback runs, so the success message and
                // any handler already see the new balance.
                Singleton<CurrencyManager>.Instance.AddCurrency(RewardAmount, CurrencyManager.CurrencyType.FAVORPOINTS);
                successCallback(PurchaseSuccessMsg);
            }, errorCallback, cancelCallback);
        }

        public string PurchaseSuccessMsg
        {
            get 
            { 
                return "Got " + RewardAmount + " gems. Spent " + PriceString; 
            }
        }
    }

}
