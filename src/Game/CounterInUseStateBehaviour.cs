using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    /**
     * What state the counter is in an should be.
     * Have animator transition to counterInUseState and let this
     * behavoir handle animating.
     */
    public class CounterInUseStateBehaviour : StateMachineBehaviour
    {
        CounterCellBehaviour _counterBehaviour;

        #region StateMachineBehaviour events
        /// <summary>
        /// The counter component is looked up once and cached for later state entries.
        /// </summary>
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_counterBehaviour == null)
            {
                _counterBehaviour = animator.gameObject.GetRequiredComponent<CounterCellBehaviour>();
            }

            // Entering the in-use state attaches a progress view. Exiting removes it, so the view
            // lives only while this state is active.
            ContextualCellBehaviour.AddContextualCellBehaviour<CounterProgressViewController>(_counterBehaviour);
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            ContextualCellBehaviour.RemoveContextualCellBehaviour<CounterProgressViewController>(_counterBehaviour);
        }
        #endregion
    }
}
