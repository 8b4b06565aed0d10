namespace Belsavel.GameModes
{
	/// <summary>
	/// Playing on the player's own board: taps send their plain messages and tapped objects are
	/// selected.
	/// </summary>
	public class LocalBoardMode : GameMode
	{
		public override string TapEventPrefix
		{
			get { return string.Empty; }
		}

		public override bool AllowsSelection
		{
			get { return true; }
		}
	}
}
