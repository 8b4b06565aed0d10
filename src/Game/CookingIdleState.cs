/*
 * Animator state for an idle cooking cell. On entry it adds the component that opens the cooking
 * dialog and a tap-audio component, and it shows a CTA at the configured offset. On exit it
 * removes all three. OnCTATap depends on the dialog component added on entry being present.
 */
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.InputHandling;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
  /**
   * State behaviour to control the IdleState animation states.
   **/
  public class CookingIdleState : CraftStateMachineBehaviour, ICTATap
  {
    public string AudioFilename;
    public string ctaStateName = string.Empty;
    GameObject _ctaContainer;    
    CTATappableBehaviour _cta;
    public Vector3 ctaOffset;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      // Add component for cooking dialog tasks
      CraftCellBehaviour.gameObject.AddComponent<ShowCookingDialogOnSelected>();

      // Play audio on tap
      AudioOnObjectTapEnded audioOnObjectTapEnded = CraftCellBehaviour.gameObject.AddComponent<AudioOnObjectTapEnded>();
      audioOnObjectTapEnded.AudioFilename = AudioFilename;

      // Generate CTA name
      if (string.IsNullOrEmpty(ctaStateName))
      {
          ctaStateName = this.GetType().Name;
      }

      // Add idle CTA
      _ctaContainer = animator.transform.AddChild("CTA");
      _cta = _ctaContainer.gameObject.GetOrAddComponent<CTATappableBehaviour>();
      _cta.ShowTappableCTAForState(ctaStateName, animator.transform, this);

      // Change CTA values
      _cta.transform.localPosition = ctaOffset;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      CraftCellBehaviour.gameObject.RemoveComponent<ShowCookingDialogOnSelected>();
      CraftCellBehaviour.gameObject.RemoveComponent<AudioOnObjectTapEnded>();

      // Remove CTA
      if (_cta != null)
      {
        _cta.HideCTA();
        Destroy(_ctaContainer);
      }
    }

    /// <summary>
    /// Opens the cooking dialog through the component added on entry, then selects the cell object.
    /// </summary>
    public void OnCTATap()
    {
      ShowCookingDialogOnSelected showCooking = CraftCellBehaviour.gameObject.GetComponent<ShowCookingDialogOnSelected>();
      showCooking.ShowCookingDialogView();

      SelectionManager.Instance.SelectObject(CraftCellBehaviour.gameObject);
    }
  }
}
