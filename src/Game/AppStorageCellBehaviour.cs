using Belsavel.CellBoard;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's pantry cell: its storage model is the game's (item names, where to get more, the upgrade).
	/// </summary>
	public class AppStorageCellBehaviour : StorageCellBehaviour
	{
		protected override StorageModel LoadStorageModel()
		{
			return new AppStorageModel(StorageType, Cell.CellId, Cell.item != null ? Cell.item.ItemId : 0);
		}
	}
}
