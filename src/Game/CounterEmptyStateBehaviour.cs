using UnityEngine;

namespace Belsavel.Game
{
    /**
     * What state the counter is in an should be.
     * Have animator transition to counterEmptyState and let this
     * behavoir handle animating.
     */
    public class CounterEmptyStateBehaviour : StateMachineBehaviour
    {
        #region StateMachineBehaviour events
        /// <summary>
        /// The empty state does no animating on entry or exit.
        /// </summary>
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
        #endregion
    }
}
