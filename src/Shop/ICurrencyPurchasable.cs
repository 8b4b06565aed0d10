/*
 * Reports the currency type and int cost of a purchasable.
 */
namespace Belsavel.Shop
{
	public interface ICurrencyPurchasable
	{
		CurrencyManager.CurrencyType GetCurrencyType();
		int GetCurrencyCost();
	}
}
