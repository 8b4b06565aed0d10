/*
 * A reward carrying a star count. It shows the shared stars icon in both the quest and interactive
 * views and displays the count, such as "3" for three stars. The factory creates one whenever the
 * descriptor's Stars value is positive.
 */
using Belsavel.Core.AppConstants;
using Belsavel.Shop;
using System;

namespace Belsavel.Rewards
{
    public class StarsReward : IReward
    {
        private int _stars;

        public StarsReward(int stars)
        {
            this._stars = stars;
        }

        public void Apply()
        {
            throw new NotImplementedException("StarsReward#Apply is not implemented");
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconStars;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            return string.Format("{0}", _stars);
        }
    }
}
