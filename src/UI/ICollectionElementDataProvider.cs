/*
 * Returns typed data for an element index.
 */
namespace Belsavel.UI
{
	public interface ICollectionElementDataProvider<ElementDataType>
	{
		ElementDataType GetElementData( int index );
	}
}
