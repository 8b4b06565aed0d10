/*
 * Picks and instantiates the next NPC at a spawn point. It asks LootCustomerManager for a loot
 * customer id, excluding the ones already present here, and otherwise uses a random regular
 * prefab. The loaded object gets the configured NPC component and, for loot customers, a
 * LootCustomer component holding its id.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard.NPCs;
using System.Collections.Generic;

namespace Belsavel.Game
{
	public class NPCSpawnSelector : MonoBehaviour
	{
		public string lootCustomerPrefix;
		public string[] npcPrefabNames;

		[TypeReferences.ClassExtends(typeof(NPC))]
		public TypeReferences.ClassTypeReference npcType;
		
		PrefabLoader _prefabLoader;

		void Awake()
		{
			_prefabLoader = gameObject.GetOrAddComponent<PrefabLoader>();
		}
		
		public bool IsValid()
		{
			if(npcType == null)
			{
				return false;
			}

			if(npcPrefabNames == null || npcPrefabNames.Length == 0)
			{
				return false;
			}

			return true;
		}

		public void SelectAndSpawnNPC(Transform spawnPoint)
		{
			var taken = ExistingLootCustomerItemIds();
			var lootCustomerItemId = LootCustomerManager.Instance.PossibleLootCustomerItemId(taken);

			// A random regular prefab is chosen first. It is replaced by the loot prefab name,
			// which is prefix plus id, when the draw returns a positive id.
			var prefabNameToInstantiate = npcPrefabNames.Random();

			if(lootCustomerItemId > 0) {
				prefabNameToInstantiate = lootCustomerPrefix + lootCustomerItemId;
			}

			_prefabLoader.InstantiateObject(prefabNameToInstantiate, newObj =>
			{
					// Reparent and give it whatever NPC we wanted to spawn.
					newObj.transform.SetParent(spawnPoint, false);
					// The NPC component is added inside the load callback, so it runs only once
					// the prefab has been instantiated.
					newObj.AddComponent(npcType.Type);

					if(lootCustomerItemId > 0) {
						LootCustomer lootCustomerComponent = newObj.AddComponent<LootCustomer>();
						lootCustomerComponent.customerItemId = lootCustomerItemId;
					}
			});
		}

		public List<int> ExistingLootCustomerItemIds()
		{
			// Only LootCustomer components on direct children of this object count as taken.
			var lootCustomers = gameObject.GetComponentsInImmediateChildren<LootCustomer>();

			var taken = new List<int>();

			foreach(var lootCustomer in lootCustomers) {
				taken.Add(lootCustomer.customerItemId);
			}

			return taken;
		}
	}
}
