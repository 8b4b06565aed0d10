using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// This should be used to present the animation of coins or gems on a Currency pending purchase. The parentObject
    /// parameter is where the actual object is going to be instantiate as a child of. The animation will run its course
    /// and afterwards the parentObject's CanvasGroup is made interactable again.
    ///
    /// Optionally, you can also add a static class listener for an OnAnimationComplete event that happens at the end of the animation.
    /// You should always do this before you actually call Present!
    /// </summary>
    public class CurrencyShopAnimatedCoinViewController
    {
        // The parent object that the coins will be instantiated on.
        GameObject _parentObject;

        // Animation settings
        public Vector3 startPosition;
        public Vector3 targetPosition;
        public float duration;
        public bool isFavor;
        public int itemIndex;
        public float animMultiplier;
        
        // The name of the Currency Shop Animated Coin prefab
        static string prefabName = "CurrencyShopAnimatedCoin";
        /// <summary>
        /// Must return to zero for the parent to be made interactable again.
        /// </summary>
        int animatedViewCount; // Decremented by the OnCurrencyAnimationComplete method. Useful for tracking when all the coins are off

        static event Action _onAnimationComplete = delegate { };
        public static event Action OnAnimationComplete
        {
            add { _onAnimationComplete += value; }
            remove { _onAnimationComplete -= value;}
        }

        public CurrencyShopAnimatedCoinViewController(GameObject parentObject, bool isGem, float dur, float animMulti, Vector3 startPos, Vector3 targetPos, int index)
        {
            _parentObject = parentObject;
            isFavor = isGem;
            duration = dur;
            animMultiplier = animMulti;
            startPosition = startPos;
            targetPosition = targetPos;
            itemIndex = index;
        }

        public static void Present(CurrencyShopAnimatedCoinViewController controller)
        {
            // Overrides any duration given to the constructor: index 0 gives 0.4 s, index 2 gives
            // 0.8 s.
            controller.duration = controller.itemIndex * 0.2f + 0.4f;
            controller.ShowView();
        }

        /// <summary>
        /// Show the view (the actual coin/gem)
        /// </summary>
        public void ShowView()
        {
            // The amount of coins/gems animated depends on the item index and the animation multiplier
            float delay = 0.0f;
            animatedViewCount = 0;
            // Spawns (itemIndex + 4) * animMultiplier views; index 1 with multiplier 2 gives 10. A
            // product below 1 spawns none, and completion then never fires.
            for (int i = 1; i <= (itemIndex + 4) * animMultiplier; i++)
            {
                // Instantiate the actual sprite
                PrefabLoader.InstantiateOnObject(_parentObject, prefabName, obj =>
                {
                    // Runs when each load completes, so the delay and count grow in load order
                    // rather than loop order.
                    CurrencyShopAnimatedCoinView coinView = obj.GetComponent<CurrencyShopAnimatedCoinView>();
                    coinView.Configure(this);
                    coinView.Play(delay);
                    // Different time slots to make it look cool
                    delay += 0.15f;
                    animatedViewCount++;
                });
            }
        }

        /// <summary>
        /// A callback for when each individual image has completed its animation. Once this has been called
        /// as many times as coins/gems were shown, they have all been destroyed.
        /// Finally, make the parent object interactable and invoke the static action event for subscribers.
        /// </summary>
        public void OnCurrencyAnimationComplete()
        {
            // If a coin finishes before every load has counted up, the count can reach zero early
            // and fire completion more than once.
            animatedViewCount--;

            if (animatedViewCount == 0)
            {
                // Requires a CanvasGroup on the parent object.
                _parentObject.GetComponent<CanvasGroup>().interactable = true;
                _onAnimationComplete();
            }
        }
    }
}
