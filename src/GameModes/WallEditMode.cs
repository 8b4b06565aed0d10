using System;

namespace Belsavel.GameModes
{
	/// <summary>
	/// Putting up a wall: each wall tapped ("WallEditModeOnObjectTapEnded", WallBlock) takes the
	/// wall item wallId.
	/// </summary>
	public class WallEditMode : GameMode
	{
		/// <summary>
		/// The wall item being put up; set before the mode is entered.
		/// </summary>
		public static int wallId;

		public static event Action OnWallEditModeEntered = delegate { };
		public static event Action OnWallEditModeWillLeave = delegate { };

		public override bool StacksOnPreviousMode
		{
			get { return true; }
		}

		public override void OnEnter()
		{
			OnWallEditModeEntered();
		}

		public override void OnWillLeave()
		{
			OnWallEditModeWillLeave();
		}
	}
}
