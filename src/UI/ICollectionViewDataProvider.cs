/*
 * Supplies the element count and, per index, names, standin names, preferred and minimum sizes,
 * and flexible width and height as ints.
 */
namespace Belsavel.UI
{
	public interface ICollectionViewDataProvider
	{
		int GetElementsCount();
		string GetElementName( int index );
		string GetStandinName( int index );
		Size GetElementSize( int index );
		Size GetElementMinSize( int index );
		int GetElementFlexibleWidth( int index );
		int GetElementFlexibleHeight( int index );
	}
}
