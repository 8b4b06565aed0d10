/*
 * Receives an INoticeMessage to show and presents with a ViewPresentation mode.
 */
using Belsavel.UI;

namespace Belsavel.DisplayNotice
{
	public interface INoticeViewController
	{
		void Present( ViewPresentation type );
		
		void SetNoticeMessage( INoticeMessage inputMessage );
	}
}
