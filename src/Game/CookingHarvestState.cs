/*
 * Animator state for a cooking cell whose craft has finished. On entry it adds tap audio and a
 * tappable call-to-action (CTA). The CTA's look depends on whether the craft is a discovery craft.
 * A tap on the CTA, or a selection of the cell, runs the harvest through the cell behaviour. On
 * exit it removes the CTA, the audio component and the cooking dialog component that the idle
 * state adds.
 */
using Belsavel.Audio;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
  public class CookingHarvestState : CraftReadyToHarvestState, ICTATap
  {
    protected const string kCtaLearnedPrefabState = "CookingLearnedToHarvestState";
    protected const string kCtaCookedPrefabState = "CookingReadyToHarvestState";

    public string AudioFilename;
    public string ctaCraftedStateName = string.Empty;

    GameObject _ctaContainer;
    CTATappableBehaviour _cta;
    public Vector3 ctaOffset;

    /// <summary>
    /// The craft id is read before the harvest runs. A successful harvest clears the craft id in
    /// the model's cell message, and this id decides whether to show the recipe-learned view. That
    /// view appears only when the harvest succeeds and the craft is a discovery craft.
    /// </summary>
    protected override void OnCraftCellSelected()
    {
      int craftId = Cell.CellInfo.BaseCell.craftId;
      if (CraftCellBehaviour.HarvestCraft() && DiscoveryManager.Instance.IsDiscoveryCraft(craftId))
      {
        var recipeResultController = new CookingRecipeLearnedViewController(craftId);
        CookingRecipeLearnedViewController.Present(recipeResultController, ViewPresentation.Immediate);
      }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      base.OnStateEnter(animator, stateInfo, layerIndex);

      // Play audio on tap
      AudioOnObjectTapEnded audioOnObjectTapEnded = CraftCellBehaviour.gameObject.AddComponent<AudioOnObjectTapEnded>();
      audioOnObjectTapEnded.AudioFilename = AudioFilename;
      
      // Discovery crafts show the "learned" CTA, and all other crafts show the "cooked" one.
      if (DiscoveryManager.Instance.IsDiscoveryCraft(Cell.CellInfo.BaseCell.craftId))
      {
        ctaCraftedStateName = kCtaLearnedPrefabState;
      }
      else
      {
        ctaCraftedStateName = kCtaCookedPrefabState;
      }

      // Add ready to harvest CTA
      _ctaContainer = animator.transform.AddChild("CTA");
      _cta = _ctaContainer.gameObject.GetOrAddComponent<CTATappableBehaviour>();
      _cta.ShowTappableCTAForState(ctaCraftedStateName, animator.transform, this);
      _cta.transform.localPosition = ctaOffset;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
      base.OnStateExit(animator, stateInfo, layerIndex);

      // When the cell is no longer in a ready state remove the ShowCookingDialogOnSelected component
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
    /// Taps on the CTA go through the same path as selecting the cell, so both inputs harvest in
    /// the same way.
    /// </summary>
    public void OnCTATap()
    {
      OnCraftCellSelected();
    }
  }
}
