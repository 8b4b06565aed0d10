/*
 * When a tap on the grocer ends, refreshes the shared grocer model with the cell and item ids,
 * then presents a GrocerViewController at once.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game { 
    [RequireComponent(typeof(ResourceShopBehaviour))]
    public class ShowGrocerPopupOnSelected : MonoBehaviour 
    {
        private ResourceShopBehaviour _behaviour;

        void Awake()
        {
            _behaviour = this.gameObject.GetRequiredComponent<ResourceShopBehaviour>();
        }

        void OnObjectTapEnded(TappableObject tappableObject)
        {
            // you should be able to process grocer's order & tap to build at the same time.
            var model = _behaviour.GrocerModel;
            // The refresh runs before the view is built, so the view gets the cell's current ids.
            model.Refresh(_behaviour.CellId,_behaviour.ItemId);
            var vc = new GrocerViewController(model,model);
            GrocerViewController.Present(vc, ViewPresentation.Immediate);
        }
    }
}
