/*
 * A reward that adds a fixed amount of energy through the energy manager when applied and displays
 * that amount. Its interactive icon is the same sprite as its quest icon.
 */
using Belsavel.Core.AppConstants;
using Belsavel.Energy;

namespace Belsavel.Rewards
{
    public class EnergyReward : IReward
    {
        int _energy;

        public EnergyReward(int energy)
        {
            this._energy = energy;
        }

        public void Apply()
        {
            EnergyManager.Instance.AddToEnergy(this._energy, true);
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconEnergy;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            return string.Format("{0}", _energy);
        }
    }
}
