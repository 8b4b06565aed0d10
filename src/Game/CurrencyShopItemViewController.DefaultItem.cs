using System;

namespace Belsavel.Game
{
	public partial class CurrencyShopItemViewController
	{
		/// <summary>
		/// The empty slot sells nothing: buying it ends as a cancelled purchase, so the shop
		/// returns to normal and nothing is spent or granted.
		/// </summary>
		private partial class DefaultItem
		{
			public void Purchase(Action<string> successCallback, Action<string> errorCallback, Action cancelCallback)
			{
				cancelCallback();
			}
		}
	}
}
