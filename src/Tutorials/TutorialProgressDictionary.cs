using Belsavel.Core;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The user's tutorial progress model (property "TutorialProgress"), by tutorial id.
	/// </summary>
	public class TutorialProgressDictionary : GameContextModel<TutorialProgressMapMessage, TutorialProgressDictionary>
	{
		/// <summary>
		/// Null when no data is loaded or the tutorial was never started.
		/// </summary>
		public TutorialProgressMessage this[int tutorialId]
		{
			get
			{
				TutorialProgressMessage progress = null;
				if (Data != null)
				{
					Data.data.TryGetValue(tutorialId, out progress);
				}
				return progress;
			}
		}

		/// <summary>
		/// Replaces the tutorial's entry. Does nothing while no data is loaded.
		/// </summary>
		public void SetProgress(int tutorialId, TutorialProgressState state, int stepId)
		{
			if (Data == null)
			{
				return;
			}
			Data.data[tutorialId] = new TutorialProgressMessage { state = state, stepId = stepId };
		}
	}
}
