using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Belsavel.Items;

namespace Belsavel.Shop
{
    /// <summary>
    /// The framework's default rate, used when a game names no converter of its own: one favor
    /// point per unit of the currency needed, as a CoinPackage grants coins equal to its gem cost.
    /// It knows no packages, so its purchase list is empty.
    /// </summary>
    public partial class CurrencyPackageConverter
    {
        public int FavorCostForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            return Mathf.Max(0, quantityNeeded);
        }

        public int RewardAmountForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            return Mathf.Max(0, quantityNeeded);
        }

        public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            return Enumerable.Empty<ItemMessage>();
        }
    }
}
