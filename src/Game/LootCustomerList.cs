/*
 * Holds the loot customer definitions keyed by item id and picks, for each definition, the spawn
 * interval that applies at a given player level.
 */
using System;
using System.Collections;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game {

	[Serializable]
	[ProtoContractTemplate]
	public class LootCustomerDictionaryMessage : ProtobufDictionary<int, LootCustomerMessage> { }

	public class LootCustomerList : GameContextModel<LootCustomerDictionaryMessage, LootCustomerList> {
		public LootCustomerMessage this[int itemId]
		{
			get { return Data.data[itemId]; }
		}

		public bool ContainsKey(int itemId)
		{
			return Data.data.ContainsKey(itemId);
		}

		/// <summary>
		/// Checks the key first, so an unknown id gives null.
		/// </summary>
		public LootCustomerMessage LoadById(int itemId)
		{
			if (!Data.data.ContainsKey(itemId)) {
				return null;
			}

			return this[itemId];
		}

		public ICollection LootCustomers
		{
			get { return Data.data.Values; }
		}
	}

	[Serializable]
	[ProtoContract]
	public class LootCustomerMessage : ProtobufMessage {
		[ProtoMember(1)] public int itemId;
		[ProtoMember(2)] public int source;
		[ProtoMember(3)] public int subStorageType;
		[ProtoMember(4)] public string customerDescription;
		[ProtoMember(5)] public NPCSpawnIntervalDictionaryMessage spawnIntervals;
		
		public static LootCustomerMessage LoadById(int itemId)
		{
			return LootCustomerList.Instance.LoadById(itemId);
		}
		
		/// <summary>
		/// Picks the entry whose level key is the highest not above userLevel. With keys 1, 5 and
		/// 10 and level 7, key 5 wins. With no key at or below the level, the result is null.
		/// </summary>
		public NPCSpawnIntervalMessage SpawnSchedule(int userLevel)
		{
			// Starting at -1 lets a key of 0 qualify, while negative keys never do.
			var acceptedLevel = -1;
			NPCSpawnIntervalMessage bestSpawnInterval = null;
			
			foreach(var spawn in spawnIntervals.data)
			{
				if(spawn.Key <= userLevel && spawn.Key > acceptedLevel)
				{
					acceptedLevel = spawn.Key;
					bestSpawnInterval = spawn.Value;
				}
			}
			
			return bestSpawnInterval;
		}
	}
}
