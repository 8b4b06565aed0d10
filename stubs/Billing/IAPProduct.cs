// Google Play billing plug-in stand-in: IAPProduct, the plug-in facade's product data from the store.
namespace Belsavel.Shop
{
	/// <summary>
	/// A product as the store describes it: its id, localized price (a plain number such as "0.99"),
	/// description and currency.
	/// </summary>
	public class IAPProduct
	{
		public string productId;
		public string price;
		public string description;
		public string currencyCode;
	}
}
