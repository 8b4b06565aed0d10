/*
 * Pair of hooks, one run when an object is reused and one when stored.
 */
namespace Belsavel.Core
{
	public interface IRecyclable
	{
		void OnReuse();
		void OnStore();
	}
}
