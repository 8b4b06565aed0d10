/*
 * When omitted, animated is false; calls through the interface take this default.
 */
namespace Belsavel.UI
{
	public interface ICollectionSpatialHandler
	{
		void MoveToIndex( int index, bool animated = false );
	}
}
