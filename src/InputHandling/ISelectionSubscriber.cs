/*
 * Selection and deselection callbacks plus an IsActive query.
 */
namespace Belsavel.InputHandling
{
	public interface ISelectionSubscriber
	{
		void OnManagedSelection();
		void OnManagedDeselection();
		bool IsActive();
	}
}
