/*
 * Reward dialog view for the order board. Configure stores the controller from the config.
 * Pressing collect first tells the controller to claim the reward, then hides the Dialog component
 * on this object.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Carries only the controller; Configure reads nothing else.
    /// </summary>
    public class OrderBoardRewardViewConfig
    {
        public OrderBoardRewardViewController controller;
    }

    public class OrderBoardRewardView : MonoBehaviour, IConfigurable<OrderBoardRewardViewConfig>
    {
#pragma warning disable 649
        // UI experience
        [SerializeField]
        private Image experienceIcon;

        [SerializeField]
        private FontController experienceLabel;

        // UI coins
        [SerializeField]
        private Image coinIcon;

        [SerializeField]
        private FontController coinLabel;

        // UI item part
        [SerializeField]
        private Image partImage1;

        [SerializeField]
        private Image partImage2;

        [SerializeField]
        private Image partImage3;
#pragma warning restore 649

        OrderBoardRewardViewController _controller;

        public void Configure(OrderBoardRewardViewConfig data)
        {
            _controller = data.controller;
        }

        // used as an event receiver with button
        public void OnCollectButtonPressed()
        {
            // Keep the claim ahead of Hide: the controller clears its callback in OnViewDismiss.
            _controller.CollectReward();
            gameObject.GetComponent<Dialog>().Hide();
        }
    }
}
