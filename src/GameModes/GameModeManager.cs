using System.Collections.Generic;

namespace Belsavel.GameModes
{
	/// <summary>
	/// Keeps the entered game modes, the current one on top, and switches between them. It starts
	/// in LocalBoardMode, the player's own board.
	/// </summary>
	public class GameModeManager : Singleton<GameModeManager>
	{
		readonly List<GameMode> _modes = new List<GameMode>();

		/// <summary>
		/// The mode on top; null when every mode has been left.
		/// </summary>
		public GameMode CurrentGameMode
		{
			get { return _modes.Count > 0 ? _modes[_modes.Count - 1] : null; }
		}

		void Awake()
		{
			if (_modes.Count == 0)
			{
				EnableGameMode<LocalBoardMode>();
			}
		}

		/// <summary>
		/// Makes a mode of type T current. If one is already entered, the modes above it are left
		/// and it becomes current again. Otherwise a new one is entered: an edit mode replaces the
		/// edit modes on top and sits on the mode below them; any other mode replaces every mode.
		/// </summary>
		public void EnableGameMode<T>() where T : GameMode, new()
		{
			int index = _modes.FindLastIndex(mode => mode.GetType() == typeof(T));
			if (index >= 0)
			{
				while (_modes.Count > index + 1)
				{
					LeaveCurrentGameMode();
				}
				CurrentGameMode.ApplyInputRules();
				return;
			}

			var newMode = new T();
			while (CurrentGameMode != null && (CurrentGameMode.StacksOnPreviousMode || !newMode.StacksOnPreviousMode))
			{
				LeaveCurrentGameMode();
			}
			_modes.Add(newMode);
			newMode.ApplyInputRules();
			newMode.OnEnter();
		}

		/// <summary>
		/// Leaves the current mode; the mode it was entered from becomes current again.
		/// </summary>
		public void DisableCurrentGameMode()
		{
			if (CurrentGameMode == null)
			{
				return;
			}
			LeaveCurrentGameMode();
			if (CurrentGameMode != null)
			{
				CurrentGameMode.ApplyInputRules();
			}
		}

		void LeaveCurrentGameMode()
		{
			GameMode leaving = CurrentGameMode;
			leaving.OnWillLeave();
			// A will-leave listener may itself have left the mode already.
			_modes.Remove(leaving);
		}
	}
}
