/*
 * HUD slider view for a counter, showing item image, name, remaining servings and fertilize cost.
 * Configure stores the data source's sell and discard callbacks, the tap handlers invoke them, and
 * OnViewDismiss clears them. The view registers itself with its ViewShowHideHelper in Awake and
 * unregisters in OnDestroy, so it hears dismissals for its whole lifetime.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class CounterProgressView : MonoBehaviour, IConfigurable<ICounterProgressViewDataSource>, IViewEventSubscriber, IViewDismissSubscriber
    {
        [SerializeField]
        Image _itemImage;
        [SerializeField]
        FontController _itemName;
        [SerializeField]
        FontController _servingsLeft;
        [SerializeField]
        FontController _gemSpeedupCostLabel;

        Action _sellTapped;
        Action _discardTapped;

        void Awake () {
            // The helper is required on the same object; this subscription is what delivers
            // OnViewDismiss.
            this.GetRequiredComponent<ViewShowHideHelper> ().Subscribe (this);
        }

        void OnDestroy () {
            this.GetRequiredComponent<ViewShowHideHelper> ().Unsubscribe (this);
        }

        public void Configure(ICounterProgressViewDataSource data)
        {
            _itemImage.AsyncLoadSprite( data.ItemThumbnail );
            _sellTapped = data.OnSellTapped;
            _discardTapped = data.OnDiscardTapped;
            _itemName.text = data.ItemName;
            // Example: an ItemCount of 3 shows "3 Servings".
            _servingsLeft.text = string.Format("{0} Servings", data.ItemCount);
            _gemSpeedupCostLabel.text = string.Format("{0}", data.FertilizeCost);
        
        }

        public void OnViewDismiss(UnityEngine.GameObject view)
        {
            // Dropping the callbacks releases the previous data source, so a reused slider holds
            // no counter until Configure runs again.
            _sellTapped = null;
            _discardTapped = null;
        }

        public void OnSellTapped()
        {
            _sellTapped();
        }

        public void OnDiscardTapped()
        {
            _discardTapped();
        }
    }
}
