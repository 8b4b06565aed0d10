/*
 * Raises a parameterless storage-updated event and steps to the previous or next model.
 */
using System;

namespace Belsavel.Game
{
	public interface IGrocerInventoryDelegate
	{
		event Action GrocerStorageUpdated;
		
		void OnPrevGrocerModel();
		void OnNextGrocerModel();
	}
}
