using System;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// Pauses and resumes the NPCs' navigation for the whole board (the tutorial stops customers
	/// this way): spawning stops and the NPCs on the board leave.
	/// </summary>
	public static class NPCEventManager
	{
		public static event Action NPCNavigationPaused = delegate { };
		public static event Action NPCNavigationResumed = delegate { };

		public static bool IsNavigationPaused { get; private set; }

		/// <summary>
		/// Listeners hear only a change: pausing twice raises NPCNavigationPaused once.
		/// </summary>
		public static void PauseNavigation()
		{
			if (IsNavigationPaused)
			{
				return;
			}
			IsNavigationPaused = true;
			NPCNavigationPaused();
		}

		public static void ResumeNavigation()
		{
			if (!IsNavigationPaused)
			{
				return;
			}
			IsNavigationPaused = false;
			NPCNavigationResumed();
		}
	}
}
