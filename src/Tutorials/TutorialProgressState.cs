/*
 * NotStarted is 0, so default(TutorialProgressState) is NotStarted.
 */
namespace Belsavel.Tutorials
{
	public enum TutorialProgressState
	{
		NotStarted,
		Started,
		Completed,
		Skipped
	}
}
