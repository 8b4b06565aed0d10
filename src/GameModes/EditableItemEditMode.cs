using System;

namespace Belsavel.GameModes
{
	/// <summary>
	/// One item is being placed, moved, rotated, stored or sold (CellEditModeHandler,
	/// WallDecoEditModeHandler); other objects do not answer taps meanwhile.
	/// </summary>
	public class EditableItemEditMode : GameMode
	{
		public static event Action OnCellEditModeEntered = delegate { };
		public static event Action OnCellEditModeWillLeave = delegate { };

		public override bool StacksOnPreviousMode
		{
			get { return true; }
		}

		public override void OnEnter()
		{
			OnCellEditModeEntered();
		}

		public override void OnWillLeave()
		{
			OnCellEditModeWillLeave();
		}
	}
}
