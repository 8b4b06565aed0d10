namespace Belsavel.GameModes
{
	/// <summary>
	/// Designing the board while the shop is open: nothing is selected, and a tap on a placed item
	/// sends "BoardDesignModeOnObjectTapEnded", which starts editing it (CellEditModeHandler,
	/// WallDecoEditModeHandler) instead of using it.
	/// </summary>
	public class BoardDesignMode : GameMode
	{
	}
}
