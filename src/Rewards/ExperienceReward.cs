/*
 * A reward that adds its amount to the user's experience total when applied; for example, 500
 * experience plus a reward of 40 gives 540. It shows the shared experience icons with the amount
 * as its text.
 */
using Belsavel.Core;
using Belsavel.Core.AppConstants;

namespace Belsavel.Rewards
{
    public class ExperienceReward : IReward
    {
        int _exp;

        public ExperienceReward(int exp)
        {
            this._exp = exp;
        }

        public void Apply()
        {
            UserInfo.Instance.Experience = UserInfo.Instance.Experience + this._exp;
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconExp;
        }

        public string DisplayInteractiveSpriteName()
        {
            return Singleton<SharedConstants>.Instance.InteractiveRewardIconExp;
        }

        public string DisplayText()
        {
            return string.Format("{0}", _exp);
        }
    }
}
