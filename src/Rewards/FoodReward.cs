/*
 * A reward that credits a fixed amount of the FOOD currency when applied and displays that amount.
 * The interactive popup reuses the quest icon because DisplayInteractiveSpriteName delegates to
 * DisplaySpriteName.
 */
using Belsavel.Core.AppConstants;
using Belsavel.Shop;

namespace Belsavel.Rewards
{
    public class FoodReward : IReward
    {
        private int _food;

        public FoodReward(int food)
        {
            this._food = food;
        }

        public void Apply()
        {
            Singleton<CurrencyManager>.Instance.AddCurrency(this._food, CurrencyManager.CurrencyType.FOOD);
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconFood;
        }

        public string DisplayInteractiveSpriteName()
        {
            return this.DisplaySpriteName();
        }

        public string DisplayText()
        {
            return string.Format("{0}", _food);
        }
    }
}
