using System;

using Belsavel.InputHandling;

namespace Belsavel.GameModes
{
	/// <summary>
	/// One way the board answers the player's touches: playing on the board, designing it with the
	/// shop open, or editing one item, floor or wall. GameModeManager keeps the entered modes as a
	/// stack; the top one is current and sets the tap message prefix (TappableObject.tapEventPrefix,
	/// so in an edit mode taps reach only that mode's receivers) and whether objects can be
	/// selected. An edit mode (StacksOnPreviousMode) sits on the mode it was entered from and hands
	/// the board back to it when it is left; any other mode replaces the modes before it.
	/// </summary>
	public abstract class GameMode
	{
		/// <summary>
		/// True while a mode of exactly this type is the current mode.
		/// </summary>
		public static bool IsActive(Type gameModeType)
		{
			GameMode current = GameModeManager.Instance.CurrentGameMode;
			return current != null && current.GetType() == gameModeType;
		}

		/// <summary>
		/// Put before the names of the tap messages (OnObjectTapped, OnObjectTapEnded, ...) while
		/// this mode is current; empty for the plain names.
		/// </summary>
		public virtual string TapEventPrefix
		{
			get { return GetType().Name; }
		}

		/// <summary>
		/// Whether tapped objects are selected (SelectionManager) while this mode is current.
		/// </summary>
		public virtual bool AllowsSelection
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the mode sits on the mode it was entered from (an edit mode) rather than
		/// replacing it.
		/// </summary>
		public virtual bool StacksOnPreviousMode
		{
			get { return false; }
		}

		/// <summary>
		/// Called once the mode has become current after being entered.
		/// </summary>
		public virtual void OnEnter()
		{
		}

		/// <summary>
		/// Called just before the mode is left, while it is still current.
		/// </summary>
		public virtual void OnWillLeave()
		{
		}

		/// <summary>
		/// Applies the mode's tap prefix and selection rule; called whenever it becomes current.
		/// </summary>
		internal void ApplyInputRules()
		{
			TappableObject.tapEventPrefix = TapEventPrefix;
			SelectionManager.Instance.enabled = AllowsSelection;
			if (!AllowsSelection)
			{
				SelectionManager.Instance.Deselect();
			}
		}
	}
}
