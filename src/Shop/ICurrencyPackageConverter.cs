/*
 * Each of the three methods takes the same quantity and currency type pair, returning a favor
 * cost, a reward amount, or an ItemMessage sequence to purchase.
 */
using System.Collections.Generic;
using Belsavel.Items;

namespace Belsavel.Shop
{
	public interface ICurrencyPackageConverter
	{
		int FavorCostForCurrency( int	quantityNeeded, CurrencyManager.CurrencyType currencyType );
		int RewardAmountForCurrency( int quantityNeeded, CurrencyManager.CurrencyType currencyType );
		IEnumerable<ItemMessage> PurchaseListForCurrency( int quantityNeeded, CurrencyManager.CurrencyType currencyType );
	}
}
