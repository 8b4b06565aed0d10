/*
 * On entering the fully built state, adds the grocer popup-on-select component if it is missing
 * and tells the shop behaviour that it is built; leaving the state removes that component.
 */
using Belsavel.Core;
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Grocer
{
    public class GrocerIsFullyBuiltStateBehaviour : StateMachineBehaviour
    {
        //State methods
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            ShowGrocerPopupOnSelected touchAction = animator.gameObject.GetOrAddComponent<ShowGrocerPopupOnSelected>();
            ResourceShopBehaviour ingrediantBehaviour = animator.gameObject.GetComponent<ResourceShopBehaviour>();
            ingrediantBehaviour.OnIsFullyBuilt();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.RemoveComponent<ShowGrocerPopupOnSelected>();
        }

    }
}
