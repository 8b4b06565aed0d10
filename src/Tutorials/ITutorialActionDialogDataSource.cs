/*
 * Reports whether the dialog view is shown and whether it is dismissed.
 */
namespace Belsavel.Tutorials
{
	public interface ITutorialActionDialogDataSource
	{
		bool IsViewShown { get; }
		bool IsViewDismissed { get; }
	}
}
