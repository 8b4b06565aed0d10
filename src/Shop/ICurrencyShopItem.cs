/*
 * Shop item with read-only name, price, price string, reward amount and item id; Purchase takes
 * success and error callbacks receiving a string and a parameterless cancel.
 */
using System;

namespace Belsavel.Shop
{
	public interface ICurrencyShopItem
	{
		string Name { get; }
		int Price { get; }
		string PriceString { get; }
		int RewardAmount { get; }
		int ItemId { get; }
		
		void Purchase( Action< string > successCallback, Action< string > errorCallback, Action cancelCallback );
	}
}
