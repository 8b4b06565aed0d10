/*
 * Pauses NPC navigation through NPCEventManager while the tutorial action runs and resumes it when
 * the action ends.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using Belsavel.CellBoard.NPCs;
	using Belsavel.Tutorials;

	public class TutorialActionStopSpawningNPCs : TutorialAction
	{
		public TutorialActionStopSpawningNPCs()
		{
		}

		public override void OnActionStarted()
		{
			NPCEventManager.PauseNavigation();
		}

		public override void OnActionEnded()
		{
			NPCEventManager.ResumeNavigation();
		}
	}
}
