/*
 * Checks an ItemLootMessage, supplies a string hash prefix and a Vector3 drop position.
 */
using UnityEngine;

namespace Belsavel.Loot
{
	public interface ILootDropChangeEvent
	{
		bool IsValid( ItemLootMessage itemLoot );
		
		string LootHashPrefix();
		
		Vector3 DropPosition();
	}
}
