/*
 * Builds ConstructablePart objects from one lazily created shared factory. It chooses the currency
 * subclass when the item list maps the part id, or the given currency, to a currency.
 */
using Belsavel.Shop;
using Belsavel.CellBoard;

namespace Belsavel.Items
{
    public class ConstructablePartFactory : IConstructablePartFactory
	{
		static ConstructablePartFactory _factoryInstance;
		
		public static ConstructablePartFactory GetFactory()
		{
			if(_factoryInstance == null)
			{
				_factoryInstance = new ConstructablePartFactory();
			}
			
			return _factoryInstance;
		}
		
        public ConstructablePart MakeConstructablePart(int partId, int quantity)
		{
			CurrencyManager.CurrencyType currencyType = CellBoardItemList.Instance.GetCurrencyType(partId);
			
			// Any currency type other than NONE makes a currency-backed part. Every other id
			// becomes a plain storage-backed part.
			if(currencyType != CurrencyManager.CurrencyType.NONE)
			{
				return new ConstructableCurrencyPart(partId, quantity, currencyType);
			}
			
			return new ConstructablePart(partId, quantity);
        }
       
        public ConstructablePart MakeConstructablePart(CurrencyManager.CurrencyType currencyType, int quantity)
		{
			// Maps the currency to its item id, so the part still has a PartId for item lookups.
			int partId = CellBoardItemList.Instance.GetCurrencyItemId(currencyType);
			return new ConstructableCurrencyPart(partId, quantity, currencyType);
        }
	}
}
