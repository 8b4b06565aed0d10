/*
 * Animator state behaviours for the expansion state machine. Each one's OnStateEnter adds a
 * component or contextual controller to the expansion's game object, and its OnStateExit removes
 * it, so it exists only while that state is active. The expanding state shows the progress display
 * and finishes the timer locally once time runs out. The idle state attaches the view controller.
 * The preview state builds preview tiles. The ready-to-finish state enables select-to-complete; on
 * exit it spawns an optional effect, finishes the expansion and hides the progress display.
 */
namespace Belsavel.Expansion
{
    using Belsavel.Game;
    using UnityEngine;

    public class AppExpansionExpandingStateMachineBehaviour : AppExpansionStateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            // Checked every frame while in the state; a negative TimeLeft also triggers it, and
            // the call repeats each frame until the state changes.
            if (AppExpansionBehaviour.TimeLeft <= 0)
            {
                // this is done by the server every 30ish minutes
                // but we force it to finish here so the feature updates in offline
                AppExpansionBehaviour.FinishExpansionTimer();
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            ContextualCellBehaviour.AddContextualCellBehaviour<AppExpansionProgressViewController>(
                AppExpansionBehaviour);

            // Hiding the sign and adding the progress display happen on entry; the display is only
            // removed in the ready-to-finish state's exit, so it stays visible across that
            // transition.
            AppExpansionBehaviour.ShowExpansionSign(false);
            AppExpansionBehaviour.ShowExpansion();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            // Only the controller is removed here; the progress display deliberately outlives this
            // state.
            ContextualCellBehaviour.RemoveContextualCellBehaviour<AppExpansionProgressViewController>(
                AppExpansionBehaviour);
        }
    }

    public class AppExpansionIdleStateMachineBehaviour : AppExpansionStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            ContextualCellBehaviour.AddContextualCellBehaviour<AppExpansionViewController>(
                AppExpansionBehaviour);
        }
        
        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            ContextualCellBehaviour.RemoveContextualCellBehaviour<AppExpansionViewController>(
                AppExpansionBehaviour);
        }
    }

    public class AppExpansionPreviewStateMachineBehaviour : AppExpansionStateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            // A new display is added on each entry, and exit destroys the one GetComponent finds.
            AppExpansionPreviewDisplay expansionPreviewDisplay = AppExpansionBehaviour.gameObject.AddComponent<AppExpansionPreviewDisplay>();
            expansionPreviewDisplay.ShowExpansionBlock(AppExpansionBehaviour.ExpansionModel);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            AppExpansionPreviewDisplay expansionPreviewDisplay = AppExpansionBehaviour.gameObject.GetComponent<AppExpansionPreviewDisplay>();
            if (expansionPreviewDisplay)
            {
                expansionPreviewDisplay.HideExpansionBlock();
                Destroy(expansionPreviewDisplay);
            }
        }
    }

    public class AppExpansionReadyToFinishStateMachineBehaviour : AppExpansionStateMachineBehaviour
    {
        /// <summary>
        /// Optional prefab set on the state in the animator asset; when it is null, no effect is
        /// spawned.
        /// </summary>
        public GameObject expansionCompleteEffect;
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            SelectToCompleteExpansionBehaviour.AddSelectToCompleteExpansionBehaviour(AppExpansionBehaviour);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            SelectToCompleteExpansionBehaviour.RemoveSelectToCompleteExpansionBehaviour(AppExpansionBehaviour);
            if (expansionCompleteEffect != null)
            {
                // Spawned unparented at the expansion's world position, so it stays alive after
                // the expansion's components are cleaned up.
                var effect = Instantiate(expansionCompleteEffect);
                effect.transform.position = ExpansionBehaviour.transform.position;
            }
            // Runs on every exit from this state, then removes the progress display that the
            // expanding state added.
            AppExpansionBehaviour.FinishExpansion();
            AppExpansionBehaviour.HideExpansion();
        }
    }

    public abstract class AppExpansionStateMachineBehaviour : ExpansionStateMachineBehaviour
    {
        /// <summary>
        /// Throws InvalidCastException if this behaviour sits on an animator whose
        /// ExpansionBehaviour is not an AppExpansionBehaviour.
        /// </summary>
        public AppExpansionBehaviour AppExpansionBehaviour
        {
            get { return (AppExpansionBehaviour)ExpansionBehaviour; }
        }
    }
}
