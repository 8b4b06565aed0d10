/*
 * When the tutorial action starts, calls Fertilize on each counter that the cooking product
 * manager lists as holding food; ending it does nothing.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using Belsavel.Core;
	using Belsavel.Tutorials;

	public class TutorialActionFertilizeCounters : TutorialAction
	{
		public TutorialActionFertilizeCounters ()
	  	{
	  	}

		public override void OnActionStarted ()
		{
			foreach (var counter in Singleton<CookingProductManager>.Instance.CountersWithFood()) {
				counter.Fertilize ();
			}
		}

		public override void OnActionEnded ()
		{
		}
	}
}
