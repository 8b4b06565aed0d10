/*
 * Turns a reward descriptor into floating, collectible reward popups anchored to a scene object,
 * and tracks which of those popups are currently shown. Show asks the reward factory for the
 * rewards and creates one view controller per reward, each with a ten-second lifetime. Each
 * controller registers itself here once its popup exists and unregisters when the popup is
 * dismissed. This lets CollectAllInteractiveRewards collect every popup still on screen.
 */
using Belsavel.Rewards;
using Belsavel.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
    public class InteractiveRewardManager : Singleton<InteractiveRewardManager>
    {
        private const float kDooberDuration = 10f;

        private InteractiveRewardManager()
        {
        }

        private List<InteractiveRewardViewController> _visibleRewards = new List<InteractiveRewardViewController>();

        public void RegisterInteractiveRewardViewController(InteractiveRewardViewController controller)
        {
            _visibleRewards.Add(controller);
        }

        public void UnregisterInteractiveRewardViewController(InteractiveRewardViewController controller)
        {
            _visibleRewards.Remove(controller);
        }

        public void Show(IRewardDescriptor descriptor, GameObject gameObject)
        {
            List<IReward> rewards = RewardFactory.GetFactory().MakeRewardsWithDescriptor(descriptor);
            foreach (var reward in rewards)
            {
                AddReward(reward, gameObject);
            }
        }

        private void AddReward(IReward reward, GameObject gameObject)
        {
            var controller = new InteractiveRewardViewController(gameObject.transform, reward, kDooberDuration);
            InteractiveRewardViewController.Present(controller);
        }

        public void CollectAllInteractiveRewards()
        {
            // The loop walks a copy of the list because collecting hides a popup, and that popup's
            // dismiss handler removes its controller from the list.
            foreach (var reward in _visibleRewards.ToArray())
            {
                reward.Collect();
            }
        }
    }
}
