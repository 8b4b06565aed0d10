/*
 * Builds lists of reward objects from a reward descriptor and maps each board item to either a
 * plain item reward or a currency reward. Access goes through a lazily created static instance
 * that SetFactory can replace with another IRewardFactory. Every caller of GetFactory, including
 * the interactive reward manager, then uses whichever instance is set.
 */
using Belsavel.Items;
using Belsavel.Rewards;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Rewards
{
    public class RewardFactory : IRewardFactory
    {
        /// <summary>
        /// The shared instance returned by GetFactory; it stays null until the first GetFactory or
        /// SetFactory call.
        /// </summary>
        private static IRewardFactory _factoryInstance = null;

        private RewardFactory() { }

        public static IRewardFactory GetFactory()
        {
            if (_factoryInstance == null)
            {
                _factoryInstance = new Belsavel.Rewards.RewardFactory();
            }
            return _factoryInstance;
        }

        /// <summary>
        /// Passing null here makes the next GetFactory call create a fresh RewardFactory.
        /// </summary>
        public static void SetFactory(IRewardFactory factory)
        {
            _factoryInstance = factory;
        }

        /// <summary>
        /// Each descriptor field with a positive value adds one reward. The list comes out in this
        /// order: cash, CASH2, experience, favor, food, stars, energy, item unlock, item, craft
        /// unlock, expansion unlock. A descriptor with every value at zero yields an empty list.
        /// </summary>
        public List<IReward> MakeRewardsWithDescriptor(IRewardDescriptor descriptor)
        {
            List<IReward> configured = new List<IReward>();

            // cash
            if (descriptor.Cash > 0)
            {
                configured.Add(new CashReward(descriptor.Cash));
            }

            // cash 2
            if (descriptor.Cash2 > 0)
            {
                configured.Add(new Cash2Reward(descriptor.Cash2));
            }
            
            // experience
            if (descriptor.Experience > 0)
            {
                configured.Add(new ExperienceReward(descriptor.Experience));
            }

            // favor points
            if (descriptor.FavorPoints > 0)
            {
                configured.Add(new FavorReward(descriptor.FavorPoints));
            }

            // food
            if (descriptor.Food > 0)
            {
                configured.Add(new FoodReward(descriptor.Food));
            }

            // star
            if (descriptor.Stars > 0)
            {
                configured.Add(new StarsReward(descriptor.Stars));
            }

            // energy
            if (descriptor.Energy > 0)
            {
                configured.Add(new EnergyReward(descriptor.Energy));
            }

            // unlocks
            if (descriptor.UnlockItemId > 0)
            {
                configured.Add(new UnlockItemReward(descriptor.UnlockItemId));
            }

            // Depending on the item's reward data, the item may become a currency reward rather
            // than an ItemReward.
            if (descriptor.ItemId > 0)
            {
                var itemReward = RewardForItem(
                    descriptor.ItemId,
                    descriptor.ItemQuantity,
                    descriptor.ApplyItemReward,
                    descriptor.CheckStorageCapacity
                );
                if (itemReward != null)
                {
                    configured.Add(itemReward);
                }
            }

            if (descriptor.UnlockCraftId > 0)
            {
                configured.Add(new UnlockCraftReward(descriptor.UnlockCraftId));
            }

            if (descriptor.UnlockExpansionId > 0)
            {
                configured.Add(new UnlockExpansionReward(descriptor.UnlockExpansionId));
            }

            return configured;
        }

        /// <summary>
        /// Three kinds of item become an ItemReward that keeps the quantity and both flags: items
        /// missing from the board item list, items without reward data, and items whose reward type
        /// is not one of the four loot types.
        /// </summary>
        public IReward RewardForItem(int itemId, int itemQuantity, bool applyItemReward, bool checkStorageCapacity)
        {
            var item = CellBoardItemList.Instance.LoadById(itemId);
            if (item == null)
            {
                return new ItemReward(itemId, itemQuantity, applyItemReward, checkStorageCapacity);
            }

            var rewardItem = item.CellBoardItem.rewardItem;
            if (rewardItem != null)
            {
                // The loot value scales with quantity, so three of an item whose reward value is
                // 20 give a reward of 60. The apply and capacity flags play no part in these
                // currency rewards.
                int rewardValue = itemQuantity * rewardItem.rewardValue;
                switch (rewardItem.rewardType)
                {
                    case RewardItemMessage.ItemRewardType.ITEM_REWARD_TYPE_LOOT_CASH: 
                        return new CashReward(rewardValue);
                    case RewardItemMessage.ItemRewardType.ITEM_REWARD_TYPE_LOOT_FAVOR:  
                        return new FavorReward(rewardValue);
                    case RewardItemMessage.ItemRewardType.ITEM_REWARD_TYPE_LOOT_ENERGY:
                        return new EnergyReward(rewardValue);
                    case RewardItemMessage.ItemRewardType.ITEM_REWARD_TYPE_LOOT_FOOD:
                        return new FoodReward(rewardValue);
                }
            }
            return new ItemReward(itemId, itemQuantity, applyItemReward, checkStorageCapacity);
        }
    }
}
