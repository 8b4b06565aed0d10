/*
 * Finds a low-cost mix of coin packages that covers a requested amount of cash, and reports its
 * favor cost, the cash it yields, or the packages to buy. The three interface methods handle only
 * CASH and throw NotSupportedException for any other currency type. All three call
 * BestPackageCombinationForCash, which reads the package list from the AppCoinPackageList
 * singleton on every call and keeps nothing between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Belsavel.Items;
using Belsavel.Shop;

namespace Belsavel.Game {
	public class AppCurrencyPackageConverter : ICurrencyPackageConverter {
		/// <summary>
		/// Snapshot of one package's reward, favor cost and item id, rebuilt for each search.
		/// </summary>
		private class CachedCoinPackageInfo {
			public int rewardAmount;
			public int favorCost;
			public int packageId;
		}
		
		#region ICurrencyPackageConverter
		public int FavorCostForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType) {
			switch (currencyType) {
				case CurrencyManager.CurrencyType.CASH:
					return FavorCostForCash(quantityNeeded);
				default:
					throw new NotSupportedException("Unsupported currency type: " + currencyType);
			}
		}
		
		public int RewardAmountForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType) {
			switch (currencyType) {
				case CurrencyManager.CurrencyType.CASH:
					return RewardAmountForCash(quantityNeeded);
				default:
					throw new NotSupportedException("Unsupported currency type: " + currencyType);
			}
		}
		
		public IEnumerable<ItemMessage> PurchaseListForCurrency(int quantityNeeded, CurrencyManager.CurrencyType currencyType) {
			switch (currencyType) {
				case CurrencyManager.CurrencyType.CASH:
					return PurchaseListForCash(quantityNeeded);
				default:
					throw new NotSupportedException("Unsupported currency type: " + currencyType);
			}
		}
		#endregion
		
		/// <summary>
		/// Walks packages from largest reward down, keeping one candidate mix per step: the
		/// packages kept so far, plus enough of the current package to cover the rest. The cheapest
		/// candidate wins. Example: packages giving 100 for 8 and 30 for 3, need 130. First step:
		/// count 2, cost 16. It keeps one 100 (base 100, cost 8). Second step: count 1, cost 11,
		/// total 130. Result: [100 x1, 30 x1].
		/// </summary>
		private IEnumerable<ItemMessage> BestPackageCombinationForCash(int quantityNeeded, out int lowestCost, out int totalAmount, bool generateList = false) {
			totalAmount = 0;
			lowestCost = 0;
			
			// Zero or negative need returns zero cost, zero amount and an empty sequence.
			if (quantityNeeded <= 0) {
				return Enumerable.Empty<ItemMessage>();
			}
			
			List<CachedCoinPackageInfo> packages = new List<CachedCoinPackageInfo>();
			foreach (AppCoinPackageMessage message in Singleton<AppCoinPackageList>.Instance.CoinPackages) {
				AppCoinPackage package = new AppCoinPackage(message);
				packages.Add(new CachedCoinPackageInfo {
					rewardAmount = package.RewardAmount,
					favorCost = message.BaseCoinPackage.FavorCost,
					packageId = message.BaseCoinPackage.ItemId
				});
			}
			
			List<CachedCoinPackageInfo> sortedPackages = packages.OrderByDescending(p => p.rewardAmount).ToList();
			// With no packages, cost and amount stay 0.
			if (sortedPackages.Count < 1) {
				return Enumerable.Empty<ItemMessage>();
			}
			
			// Sentinel so the first candidate always becomes the best, which makes bestList
			// non-null when generateList is true.
			lowestCost = int.MaxValue;
			
			int baseAmount = 0;
			int baseCost = 0;
			List<ItemMessage> bestList = null;
			List<ItemMessage> baseList = generateList ? new List<ItemMessage>() : null;
			
			foreach (CachedCoinPackageInfo info in sortedPackages) {
				// Enough of this package to cover what the larger packages kept so far leave open.
				int count = (quantityNeeded - baseAmount - 1) / info.rewardAmount + 1;
				int cost = baseCost + count * info.favorCost;
				
				// Strict comparison keeps the earlier candidate, the one that relies more on
				// larger packages, on a tie in cost.
				if (cost < lowestCost) {
					lowestCost = cost;
					totalAmount = baseAmount + count * info.rewardAmount;
					
					if (generateList) {
						bestList = new List<ItemMessage>(baseList);
						bestList.Add(new ItemMessage { itemId = info.packageId, quantity = count });
					}
				}
				
				// Keep all but one of this package and let the smaller packages cover the rest.
				int keptCount = count - 1;
				// Since count is the smallest number of packages that covers the gap, keeping
				// count - 1 leaves baseAmount below quantityNeeded. So the next count is always at
				// least 1.
				baseAmount += keptCount * info.rewardAmount;
				baseCost += keptCount * info.favorCost;
				
				if (generateList && keptCount > 0) {
					baseList.Add(new ItemMessage { itemId = info.packageId, quantity = keptCount });
				}
			}
			
			// Null when generateList is false; only the out values matter then.
			return bestList;
		}
		
		/// <summary>
		/// FavorCostForCash and RewardAmountForCash each run the full search separately.
		/// </summary>
		private int FavorCostForCash(int quantityNeeded) {
			int lowestCost, totalAmount;
			BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount, false);
			return lowestCost;
		}
		
		private int RewardAmountForCash(int quantityNeeded) {
			int lowestCost, totalAmount;
			BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount, false);
			return totalAmount;
		}
		
		public IEnumerable<ItemMessage> PurchaseListForCash(int quantityNeeded) {
			int lowestCost, totalAmount;
			return BestPackageCombinationForCash(quantityNeeded, out lowestCost, out totalAmount, true);
		}
	}
}
