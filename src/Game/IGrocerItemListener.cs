/*
 * Buy, restock and unlock callbacks, each identified by an item index.
 */
namespace Belsavel.Game
{
	public interface IGrocerItemListener
	{
		void OnPurchaseItemBuy( int itemIndex );
		void OnPurchaseItemRestock( int itemIndex );
		void OnPurchaseItemUnlock( int itemIndex );
	}
}
