/*
 * When a tap on the grocer ends, presents a GrocerLockedViewController at once, built from the
 * sibling ResourceShopBehaviour.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Game
{
    [RequireComponent(typeof(ResourceShopBehaviour))]
    public class ShowLockedDialogOnSelected : MonoBehaviour
    {
        private ResourceShopBehaviour _behaviour;

        void Awake()
        {
            _behaviour = this.gameObject.GetRequiredComponent<ResourceShopBehaviour>();
        }

        void OnObjectTapEnded(TappableObject tappableObject)
        {
            GrocerLockedViewController.Present(new GrocerLockedViewController(_behaviour), ViewPresentation.Immediate);
        }
    }
}
