/*
 * A reward that credits a fixed amount of CASH currency when applied. It uses the shared cash
 * icons for the quest and interactive views and displays the amount alone, so 100 shows as "100".
 */
using Belsavel.Rewards;
using Belsavel.Shop;
using Belsavel.Core.AppConstants;
using UnityEngine;

namespace Belsavel.Rewards
{
    public class CashReward : IReward
    {
        int _cash;

        public CashReward(int cash)
        {
            this._cash = cash;
        }

        public void Apply()
        {
            Singleton<CurrencyManager>.Instance.AddCurrency(this._cash, CurrencyManager.CurrencyType.CASH);
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconCash;
        }

        public string DisplayInteractiveSpriteName()
        {
            return Singleton<SharedConstants>.Instance.InteractiveRewardIconCash;
        }

        public string DisplayText()
        {
            return string.Format("{0}", _cash);
        }
    }
}
