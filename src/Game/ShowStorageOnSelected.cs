/*
 * When a tap on this object ends, opens the storage dialog for the storage cell behaviour on the
 * same object; taps that ended a hold are ignored.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    [RequireComponent(typeof(StorageCellBehaviour))]
    public class ShowStorageOnSelected : MonoBehaviour
    {
        StorageCellBehaviour _behaviour;

        void Awake()
        {
            _behaviour = gameObject.GetRequiredComponent<StorageCellBehaviour>();
        }

        /// <summary>
        /// Returns early for a hold, so only short taps open the dialog.
        /// </summary>
        void OnObjectTapEnded(TappableObject tappableObject)
        {
            if (tappableObject.IsHolding)
            {
                return;
            }

            StorageViewController.Present(new StorageViewController(_behaviour), ViewPresentation.Immediate);
        }
    }
}
