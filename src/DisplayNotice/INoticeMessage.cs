/*
 * Pairs a DisplayNoticeMessage with a string holding a controller namespace and class name.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.DisplayNotice
{
	public interface INoticeMessage
	{
		DisplayNoticeMessage DisplayNotice { get; }
		string ControllerNamespaceAndClassName { get; }
	}
}
