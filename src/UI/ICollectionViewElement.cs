/*
 * Element that carries a settable index.
 */
namespace Belsavel.UI
{
	public interface ICollectionViewElement
	{
		int Index { get;  set; }
	}
}
