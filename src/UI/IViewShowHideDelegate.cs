/*
 * Begin methods start showing or hiding, while settable parameterless StateEventCallback
 * properties hold the show and hide completion callbacks.
 */
namespace Belsavel.UI
{
	public delegate void StateEventCallback();
	
	public interface IViewShowHideDelegate
	{
		StateEventCallback OnViewDelegateShowComplete { get; set; }
		StateEventCallback OnViewDelegateHideComplete { get; set; }
		
		void BeginViewDelegateShow();
		void BeginViewDelegateHide();
	}
}
