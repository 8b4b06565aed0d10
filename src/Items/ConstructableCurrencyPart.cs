/*
 * A construction requirement paid in currency instead of board storage. The owned amount, cost,
 * purchase list and grant all come from CurrencyManager. The overrides pass it QuantityNeeded −
 * QuantityOwned directly, which goes negative when the balance exceeds the need, rather than the
 * clamped QuantityMissing.
 */
using System.Collections.Generic;
using Belsavel.Shop;
using Belsavel.CellBoard;

namespace Belsavel.Items
{
	public class ConstructableCurrencyPart : ConstructablePart
	{
		CurrencyManager.CurrencyType _currencyType;
		
        public ConstructableCurrencyPart(int partId, int quantity, CurrencyManager.CurrencyType currencyType) : base(partId, quantity)
		{
			_currencyType = currencyType;
        }
        
		//
		//Implement ConstructablePart
		//

		public override bool IsCurrency { get { return true; } }

		public override int QuantityOwned
		{
			get { return CurrencyManager.Instance.CurrencyAmount(_currencyType); }
		}

		public override int BuyNowFavorCost
		{
			get { return CurrencyManager.Instance.FavorCostForCurrency(QuantityNeeded - QuantityOwned, _currencyType); }
		}

		public override IEnumerable<ItemMessage> PurchaseItemList
		{
			get { return CurrencyManager.Instance.PurchaseListForCurrency(QuantityNeeded - QuantityOwned, _currencyType); }
		}

		public override void GrantAll()
		{
			int reward = CurrencyManager.Instance.RewardAmountForCurrency(QuantityNeeded - QuantityOwned, _currencyType);
			// The amount added is whatever CurrencyManager computes for the shortfall, not
			// necessarily the shortfall itself.
			CurrencyManager.Instance.AddCurrency(reward, _currencyType);
		}

		public override bool SpendAll()
		{
			// This spends the full required amount and returns CurrencyManager's success result.
			return CurrencyManager.Instance.SpendCurrency(_quantity, _currencyType);
		}
    }
}
