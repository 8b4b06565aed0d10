/*
 * Hook that receives an event and a uint version and returns the event to submit.
 */
namespace Belsavel.Core.ChangeEvents
{
	public interface IChangeEventPreCommitHook
	{
		IChangeEvent EditChangeEventBeforeSubmit( IChangeEvent eventMessage, uint eventVersion );
	}
}
