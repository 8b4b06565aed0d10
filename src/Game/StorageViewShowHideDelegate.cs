/*
 * Adds an animator trigger, named by StorageIncreaseParameter, that the storage view fires when
 * upgrade is tapped.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class StorageViewShowHideDelegate : AnimatorShowHideDelegate
    {
        public string StorageIncreaseParameter = "StorageIncrease";

        public void BeginStorageIncrease()
        {
            Adapter.SetTrigger(StorageIncreaseParameter);
        }
    }
}
