/*
 * While a grocer's animator is in the being-built state, shows the repair progress view on the
 * cell and feeds the remaining build time into the animator's TimeLeft parameter every frame; the
 * view is removed on exit.
 */
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Grocer
{
    public class GrocerIsBeingBuiltStateBehaviour : StateMachineBehaviour
    {
        private ResourceShopBehaviour _behaviour;

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Cached here because OnStateUpdate reads it on every frame.
            _behaviour = animator.GetComponent<ResourceShopBehaviour>();
            ContextualCellBehaviour.AddContextualCellBehaviour<GrocerRepairProgressViewController>(_behaviour);
        }

        override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("TimeLeft", _behaviour.TimeLeft);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            ContextualCellBehaviour.RemoveContextualCellBehaviour<GrocerRepairProgressViewController>(_behaviour);
        }
    }
}
