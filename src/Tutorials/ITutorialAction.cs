/*
 * Loaded from a TutorialActionMessage, an action exposes a millisecond delay, a revert-on-end
 * flag, start and end hooks, and exit and loading checks.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Tutorials
{
	public interface ITutorialAction
	{
		bool RevertsOnEnded { get; }
		int DelayMs { get; }
		
		void LoadFromMessage( TutorialActionMessage message );
		
		void OnActionStarted();
		void OnActionEnded();

		bool IsExitConditionMet();
		bool IsFinishedLoading();
	}
}
