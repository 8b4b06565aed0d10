using Belsavel.CellBoard;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The board cell and the item a tutorial action works on, read from its message.
	/// </summary>
	public struct TutorialActionCellInfo
	{
		private ulong _cellId;
		private int _itemId;

		public TutorialActionCellInfo(TutorialActionMessage message)
		{
			_cellId = message.cellId;
			_itemId = message.itemId;
		}

		public int ItemId
		{
			get { return _itemId; }
		}

		/// <summary>
		/// The cell on the board now, or null when there is none of that id.
		/// </summary>
		public Cell GetCell()
		{
			return Cell.GetCellWithCellId(_cellId);
		}
	}
}
