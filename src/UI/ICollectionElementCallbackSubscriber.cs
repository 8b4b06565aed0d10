/*
 * Called to set up and to clean up each collection element.
 */
namespace Belsavel.UI
{
	public interface ICollectionElementCallbackSubscriber
	{
		void OnSetupElement( ICollectionViewElement element );
		void OnCleanupElement( ICollectionViewElement element );
	}
}
