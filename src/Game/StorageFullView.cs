/*
 * A slider view that announces full storage and closes itself. When its show begins, it starts a
 * coroutine that asks the controller to close the slider after _dismissDelay seconds. The upgrade
 * and close buttons forward to the same controller, which the view drops on dismissal.
 */
using System.Collections;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageFullView : MonoBehaviour, IConfigurable<StorageFullViewController>, IViewEventSubscriber, IViewDismissSubscriber, IViewShowBeginSubscriber
    {
        private StorageFullViewController _controller;
        [SerializeField]
        private float _dismissDelay = 5.0f;

        /// <summary>
        /// Subscribing in Awake and unsubscribing in OnDestroy tie the show-begin callback to this
        /// object's lifetime.
        /// </summary>
        void Awake()
        {
            this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(StorageFullViewController controller)
        {
            _controller = controller;
        }

        public void OnViewShowBegin(UnityEngine.GameObject view)
        {
            StartCoroutine(DismissAfterDelay(_dismissDelay));
        }

        private IEnumerator DismissAfterDelay(float delay)
        {
            // With the default of 5.0 seconds, a slider whose show begins at time t is asked to
            // close at t+5. CloseSlider does nothing if the controller has already cleared its
            // slider.
            yield return new WaitForSeconds(delay);
            _controller.CloseSlider();
        }

        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            _controller = null;
        }

        public void OnUpgradeTapped()
        {
            _controller.OnUpgradeTapped();
        }

        public void OnCloseSlider()
        {
            _controller.CloseSlider();
        }
    }
}
