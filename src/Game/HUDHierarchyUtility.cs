using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Keeps the HUD's place in the view hierarchy in step with the HUD state stack, deferring each
    /// reparent until the animator enters or leaves a state.
    /// </summary>
    public class HUDHierarchyUtility : MonoBehaviour
    {
        public AnimatorStateMachineAdapter animatorAdapter;
        private ViewReparentStackBehaviour _viewReparentStackBehaviour = null;
        private bool _shouldMoveToTop = false;
        private bool _shouldMoveBack = false;

        private void Awake()
        {
            // Touching the singleton here subscribes before any push, so the first stack change is
            // not missed.
            var hudStack = HUDStack.Instance;
            hudStack.OnStackChanged += OnStackChanged;
            _viewReparentStackBehaviour = gameObject.GetOrAddComponent<ViewReparentStackBehaviour>();

            // One enter and one exit callback per state name; animator states must be named
            // exactly as HUDStack.State.ToString() returns.
            foreach (var state in HUDStack.State.AllStates)
            {
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.AddAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }

        private void OnDestroy()
        {
            // The singleton may already be gone during scene teardown, so unsubscribing is
            // guarded.
            if (HUDStack.Instance != null)
            {
                HUDStack.Instance.OnStackChanged -= OnStackChanged;
            }

            // Must mirror the registrations in Awake, otherwise the adapter keeps calling into a
            // destroyed component.
            foreach (var state in HUDStack.State.AllStates)
            {
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateEnter, OnAnimationStateEntered);
                animatorAdapter.RemoveAnimatorStateCallback(state.ToString(), AnimatorStateEventBitmask.StateExit, OnAnimationStateExited);
            }
        }

        /// <summary>
        /// All reparenting operations of the current HUDView should be processed at the same level in the stack.
        /// Reason for this is that when we reparent the HUDView, it disables and re-enables children gameObject's Animator.
        /// By doing so, it treats this as a new entry into the state, and will re-run through all the animation state callbacks.
        /// Example of the timeline of events taking place
        /// [HUDStack.Push(Social)] -> [HUDStack.OnStackChanged()] -> [moveToTop = true] -> [NO REPARENT] -> 
        /// [HUDView.Configure()] -> [HUDStack.Pop(Social)] -> [HUDStack.OnStackChanged()] -> [moveBack = true] -> [NO REPARENT] ->
        /// [State Machine Updates to Social] -> [OnStateEntered()] -> [Reparent to Bar] -> [(By Design) State Machine Updates to Idle] ->
        /// [OnStackChanged()] -> [moveBack = true] -> [Reparent HUD Again]-> [State Machine Updates to Idle] ->
        /// [Animator: [(Animator.OFF)] -> [Animator.ON]] -> [OnStateEntered()] -> [moveBack = false... NOTHING] ->
        /// [Total hierarchy reads back into: [Bar, Bar, Scene] and state machine returns to "Idle" state. State: "Idle" -> [Bar, Scene]]
        /// </summary>
        private void OnStackChanged(ListenerStackActionType action, int index)
        {
            // Only the flag is set and the parent data recorded here; the actual reparent waits
            // for the animator, so several stack changes before the next transition collapse into
            // one refresh.
            switch (action)
            {
                // Pop and Remove both drop the parent data at the affected index and defer the
                // move back to the next state exit.
                case ListenerStackActionType.Pop:
                    _shouldMoveBack = true;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                    break;
                case ListenerStackActionType.Remove:
                    _shouldMoveBack = true;
                    _viewReparentStackBehaviour.RemoveParentData(index);
                    break;
                // A push defers its move to the top until the next state is entered, after the new
                // trigger has taken effect.
                case ListenerStackActionType.Push:
                    _shouldMoveToTop = true;
                    _viewReparentStackBehaviour.PushParentData();
                    break;
            }
        }

        private void OnAnimationStateEntered()
        {
            // The flag is cleared before refreshing, so the re-entry caused by reparenting does
            // not reparent a second time.
            if (_shouldMoveToTop)
            {
                _shouldMoveToTop = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }

        private void OnAnimationStateExited()
        {
            // Same clearing order as on enter, so the animator restart after reparenting finds
            // nothing left to do.
            if (_shouldMoveBack)
            {
                _shouldMoveBack = false;
                _viewReparentStackBehaviour.RefreshInHierarchy();
            }
        }
    }
}
