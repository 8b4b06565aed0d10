using Belsavel.Core;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The tutorial definitions model (property "Tutorials").
	/// </summary>
	public class TutorialDictionary : GameContextModel<TutorialMapMessage, TutorialDictionary>
	{
		/// <summary>
		/// Null when no data is loaded or the game context has no such tutorial.
		/// </summary>
		public TutorialMessage this[int tutorialId]
		{
			get
			{
				TutorialMessage tutorial = null;
				if (Data != null)
				{
					Data.data.TryGetValue(tutorialId, out tutorial);
				}
				return tutorial;
			}
		}
	}
}
