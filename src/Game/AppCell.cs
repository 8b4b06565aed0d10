using Belsavel.CellBoard;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's cell: its message is an AppCellMessage.
	/// </summary>
	public class AppCell : Cell
	{
		public AppCellMessage AppCellInfo
		{
			get { return (AppCellMessage)CellInfo; }
		}

		/// <summary>
		/// Set for a building whose build time has passed and that waits for the player's tap to
		/// finish.
		/// </summary>
		public bool NeedsTap
		{
			get { return AppCellInfo.needsTap; }
		}
	}
}
