/*
 * Drives a view's show and hide through an Animator: starting either one fires a named trigger on
 * the sibling AnimatorStateMachineAdapter, and completion callbacks are tied to the exit of the
 * matching Show or Hide state. State and parameter names are public so each prefab can match its
 * own controller.
 */
using UnityEngine;
using Belsavel.UI;

[RequireComponent(typeof(AnimatorStateMachineAdapter))]
[DisallowMultipleComponent]
public class AnimatorShowHideDelegate : MonoBehaviour, IViewShowHideDelegate
{
	[SerializeField]
	private AnimatorStateMachineAdapter _adapter;

	public string ShowStateName = "Show";
	public string HideStateName = "Hide";

	public string ShowParameter = "ViewShouldShow";
	public string HideParameter = "ViewShouldHide";

	public AnimatorStateMachineAdapter Adapter
	{
		get
		{
			// An empty serialized reference falls back to the adapter that RequireComponent
			// guarantees on this object, cached for later calls.
			if (_adapter == null)
			{
				_adapter = GetComponent<AnimatorStateMachineAdapter>();
			}

			return _adapter;
		}
	}

	public StateEventCallback OnViewDelegateShowComplete
	{
		get
		{
			return Adapter.GetAnimatorStateCallback(ShowStateName, AnimatorStateEventBitmask.StateExit);
		}
		set
		{
			Adapter.AddAnimatorStateCallback(ShowStateName, AnimatorStateEventBitmask.StateExit, value);
		}
	}

	public StateEventCallback OnViewDelegateHideComplete
	{
		get
		{
			return Adapter.GetAnimatorStateCallback(HideStateName, AnimatorStateEventBitmask.StateExit);
		}
		set
		{
			Adapter.AddAnimatorStateCallback(HideStateName, AnimatorStateEventBitmask.StateExit, value);
		}
	}

	public void BeginViewDelegateShow()
	{
		Adapter.SetTrigger(ShowParameter);
	}

	public void BeginViewDelegateHide()
	{
		Adapter.SetTrigger(HideParameter);
	}
}
