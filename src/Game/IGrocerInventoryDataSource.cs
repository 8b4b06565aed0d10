/*
 * Exposes shop paging state, storage capacity and count checks, the storage cell behaviour, and
 * loads a GrocerElementInventoryModel for a shop index.
 */
using Belsavel.CellBoard;

namespace Belsavel.Game
{
	public interface IGrocerInventoryDataSource
	{
		int NumOfAvailableShops { get; }
		int CurrentShopIndex { get; }
		bool ShouldShowCloseButton { get; }
		
		int GetStorageCapacity();
		bool IsStorageOverCapacity();
		int GetCurrentStorageCount();
		StorageCellBehaviour GetStorageCellBehaviour();
		
		GrocerElementInventoryModel LoadGrocerModel(int index);
	}
}
