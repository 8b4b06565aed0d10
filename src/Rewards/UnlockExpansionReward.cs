/*
 * A reward that unlocks a board expansion by passing the expansion's key to UserInfo.UnlockItem;
 * it does nothing if the id is not in the shared expansion list. Both icons are the shared
 * expansion icon, and the text is the numeric expansion id itself, such as "7".
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.AppConstants;

namespace Belsavel.Rewards
{
    public class UnlockExpansionReward : IReward
    {
        private int _expansionId;

        public UnlockExpansionReward(int expansionId)
        {
            this._expansionId = expansionId;
        }

        public void Apply()
        {
            IExpansionMessage expansion = SharedExpansionList.Instance.GetExpansionById(this._expansionId);
            if (expansion != null)
            {
                UserInfo.Instance.UnlockItem(expansion.BaseExpansion.ExpansionKey);
            }
        }

        public string DisplaySpriteName()
        {
            return Singleton<SharedConstants>.Instance.QuestRewardIconExpansion;
        }

        public string DisplayInteractiveSpriteName()
        {
            return DisplaySpriteName();
        }

        public string DisplayText()
        {
            return string.Format("{0}", this._expansionId);
        }
    }
}
