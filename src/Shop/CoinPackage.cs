/*
 * A shop entry that sells coins for favor points, using data from a coin package message. Purchase
 * checks that the user can afford the favor cost, spends it, and credits CASH equal to
 * RewardAmount. It then records a buy-item change event with the package's item id and reports
 * success. A user who cannot afford the package gets the error callback and nothing changes.
 */
namespace Belsavel.Shop
{
    using Belsavel.Core.ChangeEvents;
    using System;

    public class CoinPackage : ICurrencyShopItem
    {
        protected ICoinPackageMessage _coinPackageMessage;

        public CoinPackage(ICoinPackageMessage coinPackageMessage)
        {
            _coinPackageMessage = coinPackageMessage;
        }

        public string Name
        {
            get { return _coinPackageMessage.BaseCoinPackage.Name; }
        }

        public int Price
        {
            get { return _coinPackageMessage.BaseCoinPackage.FavorCost; }
        }

        public string PriceString
        {
            get
            {
                return Price.ToString();
            }
        }

        /// <summary>
        /// Virtual so derived packages can change the payout. Here it equals the price, so a
        /// package costing 30 favor points gives 30 coins.
        /// </summary>
        public virtual int RewardAmount
        {
            get { return Price; }
        }

        public int ItemId
        {
            get { return _coinPackageMessage.BaseCoinPackage.ItemId; }
        }

        public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            if (CurrencyManager.Instance.CheckIfUserCanAfford(Price, CurrencyManager.CurrencyType.FAVORPOINTS) == false)
            {
                errorCallback(PurchaseErrorMsg);
                return;
            }

            CurrencyManager.Instance.SpendCurrency(Price, CurrencyManager.CurrencyType.FAVORPOINTS);
            CurrencyManager.Instance.AddCurrency(RewardAmount, CurrencyManager.CurrencyType.CASH);

            var eventOnPurchase = new BuyItemChangeEventMessage(ItemId);
            ChangeEventController.Instance.AddChangeEvent(eventOnPurchase);

            successCallback(PurchaseSuccessMsg);
        }

        private string PurchaseSuccessMsg
        {
            // A 30-point package reads "Got 30 coins. Spent 30 gems".
            get { return "Got " + RewardAmount + " coins. Spent " + PriceString + " gems"; }
        }

        private string PurchaseErrorMsg
        {
            get { return "You do not have enough gems."; }
        }
    }
}
