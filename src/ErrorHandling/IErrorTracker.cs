/*
 * Exposes a single int error code for implementers to report failures.
 */
namespace Belsavel.ErrorHandling
{
	public interface IErrorTracker
	{
		int ErrorCode();
	}
}
