/*
 * Disables CTAs through static CTABehaviour calls when the tutorial action starts and enables them
 * when it ends.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using Belsavel.Tutorials;

	public class TutorialActionHideCTAs : TutorialAction
	{	
		public TutorialActionHideCTAs ()
		{	
		}
	
		public override void OnActionStarted ()
		{	
			Belsavel.CellBoard.CTABehaviour.DisableCTAs();
		}

		public override void OnActionEnded ()
		{
			Belsavel.CellBoard.CTABehaviour.EnableCTAs();
		}
	}
}
