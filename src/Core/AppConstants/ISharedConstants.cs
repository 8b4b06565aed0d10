/*
 * Exposes a read-only SharedConstantsMessage to whoever needs shared constants.
 */
using Belsavel.Core.AppConstants;

namespace Belsavel.Core.AppConstants
{
	public interface ISharedConstants
	{
		SharedConstantsMessage SharedConstants { get; }
	}
}
