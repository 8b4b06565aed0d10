/*
 * A plain, settable set of reward amounts and ids that the reward factory reads. A value of zero
 * or less means that reward is left out. ApplyItemReward starts true and CheckStorageCapacity
 * starts false.
 */
namespace Belsavel.Rewards
{
    public class RewardDescriptor : IRewardDescriptor
    {
        public RewardDescriptor()
        {
            ApplyItemReward = true;
        }

        public int Cash { get; set; }
        public int Cash2 { get; set; }
        public int Experience { get; set; }
        public int FavorPoints { get; set; }
        public int Food { get; set; }
        public int Stars { get; set; }
        public int Energy { get; set; }

        public int ItemId { get; set; }
        public int ItemQuantity { get; set; }

        public bool ApplyItemReward { get; set; }
        public bool CheckStorageCapacity { get; set; }

        public int UnlockItemId { get; set; }
        public int UnlockCraftId { get; set; }
        public int UnlockExpansionId { get; set; }
    }
}
