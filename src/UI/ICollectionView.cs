/*
 * Holds a settable data provider and element callback subscriber, exposes its selector, and
 * reloads one index or all data.
 */
namespace Belsavel.UI
{
	public interface ICollectionView
	{
		ICollectionViewDataProvider DataProvider { get; set; }
		
		ICollectionElementCallbackSubscriber ElementCallbackSubscriber { get; set; }
		
		IElementSelector ElementSelector { get; }

		void ReloadIndex(int index);
		void ReloadData();
	}
}
