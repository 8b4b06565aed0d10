/*
 * A reward that adds a fixed amount of the CASH2 currency through the currency manager when
 * applied. It shows the shared quest and interactive icons for that currency, with the plain
 * amount as its text, such as "25" for 25.
 */
using Belsavel.Rewards;
using Belsavel.Shop;
using Belsavel.Core.AppConstants;
using UnityEngine;

namespace Belsavel.Rewards
{
    public class Cash2Reward : IReward
    {
        int _cash2;

        public Cash2Reward(int cash2)
        {
            this._cash2 = cash2;
        }

        public void Apply()
        {
            Singleton<CurrencyManager>.Instance.AddCurrency(this._cash2, CurrencyManager.CurrencyType.CASH2);
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconCash2;
        }

        public string DisplayInteractiveSpriteName()
        {
            return Singleton<SharedConstants>.Instance.InteractiveRewardIconCash2;
        }

        public string DisplayText()
        {
            return string.Format("{0}", _cash2);
        }
    }
}
