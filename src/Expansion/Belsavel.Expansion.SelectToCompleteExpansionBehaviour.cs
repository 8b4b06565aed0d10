/*
 * Makes an expansion that is ready to finish selectable: selecting it taps to finish and then
 * deselects. IsActive makes the selection depend on the expansion's timer having finished. The
 * Remove helper destroys every instance on the object, so repeated Adds are cleaned up as well.
 */
namespace Belsavel.Expansion
{
    using Belsavel.InputHandling;
    using Belsavel.Shop;
    using UnityEngine;

    public class SelectToCompleteExpansionBehaviour : MonoBehaviour, ISelectionSubscriber
    {
        private AppExpansionBehaviour _expansionBehaviour;
        
        public static void AddSelectToCompleteExpansionBehaviour(AppExpansionBehaviour expansionBehaviour)
        {
            var completeTiedToSelectable = expansionBehaviour.gameObject.AddComponent<SelectToCompleteExpansionBehaviour>();
            completeTiedToSelectable._expansionBehaviour = expansionBehaviour;
        }

        public static void RemoveSelectToCompleteExpansionBehaviour(AppExpansionBehaviour expansionBehaviour)
        {
            SelectToCompleteExpansionBehaviour[] behaviours = expansionBehaviour.gameObject.GetComponents<SelectToCompleteExpansionBehaviour>();
            foreach (var behaviour in behaviours)
            {
                Destroy(behaviour);
            }
        }

        public void OnManagedSelection()
        {
            // The tap result is ignored; the selection is cleared either way.
            _expansionBehaviour.TapToFinishExpansion();

            SelectionManager.Instance.Deselect();
        }

        public void OnManagedDeselection()
        {
        }

        public bool IsActive()
        {
            return _expansionBehaviour.IsExpansionTimerFinished;
        }
    }
}
