/*
 * The controller for one floating reward popup. Present creates the popup asynchronously through
 * the main view manager. The creation callback attaches a component that follows the target
 * transform, configures the reward view, registers with the reward manager and shows the popup.
 * Collect, called on expiry or click, runs at most once: it shows floating "+amount" text near the
 * popup, applies the reward and hides the popup. When the popup is dismissed, the controller
 * unregisters and detaches the view.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Rewards;
using System;
using UnityEngine;

namespace Belsavel.UI
{
    public class InteractiveRewardViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private const string kPrefabName = "Doober";
        private const string kFloatingTextPrefab = "FloatingText";
        private const string kXMovementChildName = "xMovement";
        private const float kMaxXMovement = 50;
        private const float kMaxYMovement = 10;

        public string spriteName;

        private Popup _popup;
        private IReward _reward;
        private Transform _targetTransfrom;
        /// <summary>
        /// Set on the first Collect, so later calls, such as expiry after a collect-all click, do
        /// nothing.
        /// </summary>
        private bool _collected;

        public InteractiveRewardViewController(Transform targetTransfrom, IReward reward, float dooberDuration)
        {
            _targetTransfrom = targetTransfrom;
            _reward = reward;
            spriteName = _reward.DisplayInteractiveSpriteName();
            DooberDuration = dooberDuration;
        }

        public float DooberDuration { get;private set; }

        public void Collect()
        {
            if (_collected)
            {
                return;
            }
            _collected = true;

            // The text starts from a point shifted vertically by up to 20 units either way from
            // the popup's position.
            UISpaceFloatingTextViewController.Present(new UISpaceFloatingTextViewController(
                kFloatingTextPrefab,
                _popup.transform.position + RandomizedYOffset(),
                string.Format("+{0}", _reward.DisplayText()),
                null));

            _reward.Apply();
            _popup.Hide();
        }

        public static void Present(InteractiveRewardViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.Create<Popup>(kPrefabName,  (popup) =>
            {
                _popup = popup;
                _popup.SubscribeToViewEvents(this);
                var follower = popup.gameObject.AddComponent<FollowTransformUIObject>();
                follower.TargetTransform = _targetTransfrom;
                var rewardView = popup.gameObject.GetOrAddComponent<InteractiveRewardView>();
                rewardView.Configure(this);
                Singleton<InteractiveRewardManager>.Instance.RegisterInteractiveRewardViewController(this);
                _popup.Show();
            });
        }

        public Vector3 RandomizedXOffset()
        {
            // A random horizontal offset from -62.5 to 62.5 units: a range of ±50 scaled by 1.25,
            // so a draw of 40 gives 50.
            return Vector3.right * (UnityEngine.Random.Range(-kMaxXMovement, kMaxXMovement)) * 1.25f;
        }

        public Vector3 RandomizedYOffset()
        {
            // A vertical offset from -20 to 20 units; a draw of -5 gives -10.
            return Vector3.up * (UnityEngine.Random.Range(-kMaxYMovement, kMaxYMovement) * 2);
        }

        public void CollectAllInteractiveRewards()
        {
            Singleton<InteractiveRewardManager>.Instance.CollectAllInteractiveRewards();
        }

        public void OnViewDismiss(GameObject view)
        {
            Singleton<InteractiveRewardManager>.Instance.UnregisterInteractiveRewardViewController(this);
            _popup.gameObject.RemoveComponent<InteractiveRewardView>();
            _popup.UnsubscribeToViewEvents(this);
            _popup = null;
        }
    }
}
