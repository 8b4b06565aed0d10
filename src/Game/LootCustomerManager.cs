/*
 * Chooses which customer to spawn by a weighted random draw. Each valid loot customer not already
 * present gets a weight that grows with the time since it last left. Id 0, a regular customer,
 * gets a fixed default weight. SpawnProbability maps elapsed time linearly onto the configured
 * probability range, and IsLootCustomerValid filters by item data and player level.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

namespace Belsavel.Game {
	public class LootCustomerManager : Singleton<LootCustomerManager> {
		public int PossibleLootCustomerItemId(List<int> existingCustomers)
		{
			var totalProbabilityWeight = 0;
			// The draw below walks the entries in this order, and the running total decides which
			// one is picked.
			var spawnProbabilityWeightFromCustomerItemId = new OrderedDictionary<int, int>();

			foreach(LootCustomerMessage lootCustomer in LootCustomerList.Instance.LootCustomers) {
				if(!IsLootCustomerValid(lootCustomer)) {
					continue;
				}

				if(existingCustomers.Contains(lootCustomer.itemId)) {
					continue;
				}

				var spawnProbability = SpawnProbability(lootCustomer);

				// Skipping non-positive weights keeps them out of the total and the running sums.
				if(spawnProbability <= 0) {
					continue;
				}

				totalProbabilityWeight += spawnProbability;
				spawnProbabilityWeightFromCustomerItemId.Add(lootCustomer.itemId, spawnProbability);
			}

			totalProbabilityWeight += AppConstants.Instance.DefaultCustomerArrivalProbablity;
			// Key 0 is the regular customer. It is added after all loot customers, so it is the
			// last one checked in the draw.
			spawnProbabilityWeightFromCustomerItemId.Add(0, AppConstants.Instance.DefaultCustomerArrivalProbablity);

			// Unity's integer Range excludes the maximum, so the roll falls between 0 and total
			// minus 1. With weights 3 and 7 (total 10), a roll of 0 to 2 picks the first entry and
			// 3 to 9 picks the second.
			var randomProbability = UnityEngine.Random.Range(0, totalProbabilityWeight);
			var runningProbabilityWeight = 0;

			foreach(var customerItemIdWeightPair in spawnProbabilityWeightFromCustomerItemId) {
				runningProbabilityWeight += customerItemIdWeightPair.Value;

				if(randomProbability < runningProbabilityWeight) {
					return customerItemIdWeightPair.Key;
				}
			}

			//	--	Should never get here, we want at least one base customer spawning in
			return 0;
		}

		public int SpawnProbability(LootCustomerMessage lootCustomer)
		{
			var spawnProbability = 0;
			var spawnIntervalMessage = lootCustomer.SpawnSchedule(UserInfo.Instance.Level);

			if(spawnIntervalMessage == null) {
				return spawnProbability;
			}

			// An inverted probability range gives weight 0.
			if(spawnIntervalMessage.arrivalProbabilityMin > spawnIntervalMessage.arrivalProbabilityMax) {
				return spawnProbability;
			}

			// An empty or inverted interval gives weight 0, which also keeps the division below
			// from dividing by zero.
			if(spawnIntervalMessage.intervalMin >= spawnIntervalMessage.intervalMax) {
				return spawnProbability;
			}

			long lastLeftTime = 0;
			var userLootCustomerMessage = UserLootCustomerList.Instance.LoadById(lootCustomer.itemId);

			if(userLootCustomerMessage != null) {
				lastLeftTime = userLootCustomerMessage.lastLeaveTime;
			}

			// Elapsed time is capped at intervalMax, so the weight never goes above
			// arrivalProbabilityMax. With no leave record, lastLeftTime stays 0, and the large
			// elapsed value caps straight to intervalMax.
			long timeSinceLastLeave = Math.Min(TimeUtils.Now - lastLeftTime, spawnIntervalMessage.intervalMax);

			if (timeSinceLastLeave < spawnIntervalMessage.intervalMin) {
				return spawnProbability;
			}

			// Example: intervalMin 60, intervalMax 180 and elapsed 120 give progress 0.5. With
			// probabilities 10 to 30, the weight is (int)(0.5 * 20) + 10 = 20. The cast truncates,
			// so fractional weights round down.
			var spawnProgress = (float)(timeSinceLastLeave - spawnIntervalMessage.intervalMin) / (spawnIntervalMessage.intervalMax - spawnIntervalMessage.intervalMin);
			spawnProbability = (int)(spawnProgress * (spawnIntervalMessage.arrivalProbabilityMax - spawnIntervalMessage.arrivalProbabilityMin));
			spawnProbability += ((int)spawnIntervalMessage.arrivalProbabilityMin);

			return spawnProbability;
		}

		/// <summary>
		/// An item missing from the app item list, an item marked as loot, or an item above the
		/// player's level is rejected.
		/// </summary>
		public bool IsLootCustomerValid(LootCustomerMessage lootCustomer)
		{
			var appItemMessage = AppItemList.Instance.LoadById(lootCustomer.itemId);

			if(appItemMessage == null) {
				return false;
			}

			if(appItemMessage.CellBoardItem.IsLoot) {
				return false;
			}

			if(UserInfo.Instance.Level < appItemMessage.MinLevel) {
				return false;
			}

			return true;
		}
	}
}
