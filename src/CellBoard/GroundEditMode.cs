using System;

using Belsavel.GameModes;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Laying floor: each floor block tapped ("GroundEditModeOnObjectTapEnded", GroundBlock) takes
	/// the floor tile tileId.
	/// </summary>
	public class GroundEditMode : GameMode
	{
		/// <summary>
		/// The floor tile item being laid; set before the mode is entered.
		/// </summary>
		public static int tileId;

		public static event Action OnGroundEditModeEntered = delegate { };
		public static event Action OnGroundEditModeWillLeave = delegate { };

		public override bool StacksOnPreviousMode
		{
			get { return true; }
		}

		public override void OnEnter()
		{
			OnGroundEditModeEntered();
		}

		public override void OnWillLeave()
		{
			OnGroundEditModeWillLeave();
		}
	}
}
