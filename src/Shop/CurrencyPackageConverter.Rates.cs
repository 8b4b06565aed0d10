using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Belsavel.Items;

namespace Belsavel.Shop
{
    /// <summary>
    /// The framework's default rate, used when a game names no converter of its own: one favor
    /// point per coin needed, as a CoinPackage grants coins equal to its gem cost. Only cash is
    /// priced, as in the game's AppCurrencyPackageConverter: CurrencyManager keeps no other
    /// currency it could grant for the gems (favor points would be bought with themselves), so
    /// any other type is refused rather than charged. It knows no packages, so its purchase list
    /// is empty.
    /// </summary>
    public partial class CurrencyPackageConverter
    {
        public int FavorCostForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            return CashOnly(quantityNeeded, currencyType);
        }

        public int RewardAmountForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            return CashOnly(quantityNeeded, currencyType);
        }

        public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            CashOnly(quantityNeeded, currencyType);
            return Enumerable.Empty<ItemMessage>();
        }

        /// <summary>
        /// The shortfall, or 0 when nothing is missing (callers pass it unclamped).
        /// </summary>
        static int CashOnly(int quantityNeeded, CurrencyManager.CurrencyType currencyType)
        {
            if (currencyType != CurrencyManager.CurrencyType.CASH)
            {
                throw new NotSupportedException("Unsupported currency type: " + currencyType);
            }
            return Mathf.Max(0, quantityNeeded);
        }
    }
}
