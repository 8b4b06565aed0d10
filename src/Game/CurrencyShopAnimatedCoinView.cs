using System.Collections;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The view component of a Currency purchase on the shop. It contains the actual animated image and
    /// handles the destruction of the image after the animation is complete.
    /// </summary>
    public class CurrencyShopAnimatedCoinView : MonoBehaviour
    {
        [SerializeField]
        GameObject _itemContainer;
        [SerializeField]
        Image _itemCoinImage;
        [SerializeField]
        Image _itemGemImage;

        TweenController _tweenController;
        TweenRectTranslationPoints _tweenRectTranslationPoints;
        CurrencyShopAnimatedCoinViewController _controller;

        void Awake()
        {
            _tweenController = gameObject.GetComponent<TweenController>();
            _tweenRectTranslationPoints = gameObject.GetComponent<TweenRectTranslationPoints>();
        }

        /// <summary>
        /// Configure with the specified controller instance. This method gets called when the object is created by the controller.
        /// </summary>
        public void Configure(CurrencyShopAnimatedCoinViewController controller)
        {
            _controller  = controller;
            // Exactly one of the coin or gem images is visible, picked by the controller's isFavor
            // flag.
            _itemCoinImage.gameObject.SetActive(!controller.isFavor);
            _itemGemImage.gameObject.SetActive(controller.isFavor);
            _tweenRectTranslationPoints.StartLocalPosition = controller.startPosition;
            _tweenRectTranslationPoints.TargetLocalPosition = controller.targetPosition;
            _tweenController.DurationInSeconds = controller.duration;

            // Hidden until the delayed play starts, so waiting coins do not show at their start
            // position.
            _itemContainer.SetActive(false);
        }

        /// <summary>
        /// Plays the animation with a specified delay in seconds. Coroutine
        /// </summary>
        public void Play(float delay)
        {
            StartCoroutine(PlayWithDelay(delay));
        }

        /// <summary>
        /// After the delay, reveals the image and runs the tween once.
        /// </summary>
        public IEnumerator PlayWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _itemContainer.SetActive(true);
            _tweenController.PlayOneShot(() => this.OnAnimationComplete());
        }

        /// <summary>
        /// Destroy the actual object and notify controller.
        /// </summary>
        public void OnAnimationComplete()
        {
            // Destroy takes effect at the end of the frame, so notifying the controller afterwards
            // still works.
            Destroy(gameObject);
            _controller.OnCurrencyAnimationComplete();
        }
    }
}
