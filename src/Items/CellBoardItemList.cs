using Belsavel.Shop;

namespace Belsavel.Items
{
	/// <summary>
	/// The framework's list of items by id, read as board items. A currency item (category
	/// Currency) stands for its currency, named by its subCategory.
	/// </summary>
	public class CellBoardItemList : BaseItemList<ICellBoardItemMessage, CellBoardItemList>
	{
		/// <summary>
		/// The currency the item stands for; NONE for an ordinary or unknown item.
		/// </summary>
		public CurrencyManager.CurrencyType GetCurrencyType(int itemId)
		{
			ICellBoardItemMessage item = LoadById(itemId);
			if (!IsCurrencyItem(item))
			{
				return CurrencyManager.CurrencyType.NONE;
			}
			return (CurrencyManager.CurrencyType)item.CellBoardItem.subCategory;
		}

		/// <summary>
		/// The id of the item that stands for the currency; 0 when no item does.
		/// </summary>
		public int GetCurrencyItemId(CurrencyManager.CurrencyType currencyType)
		{
			foreach (ICellBoardItemMessage item in Items)
			{
				if (IsCurrencyItem(item) && item.CellBoardItem.subCategory == (int)currencyType)
				{
					return item.BaseItem.itemId;
				}
			}
			return 0;
		}

		static bool IsCurrencyItem(ICellBoardItemMessage item)
		{
			return item != null && item.CellBoardItem != null && item.CellBoardItem.category == (int)Category.Currency;
		}
	}
}
