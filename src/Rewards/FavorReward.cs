/*
 * A reward that credits favor points through the currency manager; coin packages are priced in
 * this same currency. It shows the shared favor icons with the point count as its text.
 */
using Belsavel.Shop;
using Belsavel.Core.AppConstants;
using Belsavel.Rewards;

namespace Belsavel.Rewards
{
    public class FavorReward : IReward
    {
        int _favor;

        public FavorReward(int favor)
        {
            this._favor = favor;
        }

        public void Apply()
        {
            Singleton<CurrencyManager>.Instance.AddCurrency(this._favor, CurrencyManager.CurrencyType.FAVORPOINTS);
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconFavor;
        }

        public string DisplayInteractiveSpriteName()
        {
            return Singleton<SharedConstants>.Instance.InteractiveRewardIconFavor;
        }

        public string DisplayText()
        {
            return string.Format("{0}", _favor);
        }
    }
}
