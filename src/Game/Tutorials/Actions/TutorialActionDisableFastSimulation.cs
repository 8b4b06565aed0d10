/*
 * Sets FastSimulationManager's static disabled flag when the tutorial action starts and clears it
 * when the action ends.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using Belsavel.Tutorials;

	public class TutorialActionDisableFastSimulation : TutorialAction
	{
		public TutorialActionDisableFastSimulation ()
		{
		}
	
		public override void OnActionStarted ()
		{
			FastSimulationManager.disabled = true;
		}

		public override void OnActionEnded ()
		{
			FastSimulationManager.disabled = false;
		}
	}
}
