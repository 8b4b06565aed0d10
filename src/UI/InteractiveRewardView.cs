/*
 * A component on a reward popup that animates it, shows its sprite and collects it. Configure
 * copies three things from the controller: a random horizontal tween target, the sprite name and
 * the lifetime. When the popup starts showing, a coroutine waits out that lifetime and then
 * collects this reward, while a click collects every shown reward at once.
 */
using Belsavel.Core;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    public class InteractiveRewardView : MonoBehaviour, IConfigurable<InteractiveRewardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        private InteractiveRewardViewController _controller;
        private float _dooberDuration;

        [SerializeField]
        private TweenRectTranslationPoints _xTweenTranslation;

        [SerializeField]
        private Image _image;
        
        private void Awake()
        {
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        private void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void OnViewShowBegin(GameObject view)
        {
            base.StartCoroutine(this.CollectWhenExpired());
        }

        /// <summary>
        /// This must run before the popup shows, because the expiry coroutine reads the duration
        /// set here; the controller configures the view before calling Show.
        /// </summary>
        public void Configure(InteractiveRewardViewController controller)
        {
            _controller = controller;
            _xTweenTranslation.TargetLocalPosition = _controller.RandomizedXOffset();
            _image.AsyncLoadSprite(controller.spriteName);
            _dooberDuration = controller.DooberDuration;
        }

        public void OnClick()
        {
            _controller.CollectAllInteractiveRewards();
        }

        private IEnumerator CollectWhenExpired()
        {
            yield return new WaitForSeconds(_dooberDuration);
            _controller.Collect();
        }
    }
}
