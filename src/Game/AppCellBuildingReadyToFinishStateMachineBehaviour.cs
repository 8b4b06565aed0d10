/*
 * Animator state behaviour for a building that is finished and waiting for the player. On entering
 * the state it adds a "CTA" child with a tappable call-to-action to the animator's object and
 * listens for the building being selected. Either a selection or a tap on the call-to-action hides
 * and destroys that child, spawns the optional completion effect at the building's position and
 * calls TapToFinishBuilding. Leaving the state stops listening.
 */
using Belsavel.Core;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppCellBuildingReadyToFinishStateMachineBehaviour : AppCellBuildingStateMachineBehaviour, Belsavel.Game.ICTATap
    {
        public GameObject       buildingCompleteEffect = null;

        [SerializeField] private string                 ctaStateName = string.Empty;
        [SerializeField] private Vector3				ctaOffset;
        private GameObject								_ctaContainer;
    	private CTATappableBehaviour                    _cta;

	    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	    {
            BuildingBehaviour.OnSelected += OnBuildingCellSelected;
		    if (string.IsNullOrEmpty(ctaStateName))
		    {
			    // When no name is configured, the class name becomes the state name for the
			    // call-to-action.
			    ctaStateName = this.GetType().Name;
		    }
    		
		    _ctaContainer = animator.transform.AddChild("CTA");
		    _cta = _ctaContainer.gameObject.GetOrAddComponent<CTATappableBehaviour>();
		    _cta.ShowTappableCTAForState(ctaStateName, animator.transform, this);
		    _cta.transform.localPosition = ctaOffset;
	    }

	    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	    {
			BuildingBehaviour.OnSelected -= OnBuildingCellSelected;
	    }

        private void OnBuildingCellSelected()
        {
            if (_cta != null)
            {
                _cta.HideCTA();
			    // Destroying the container removes the call-to-action child added on state enter.
			    Destroy(_ctaContainer);
            }

            if (buildingCompleteEffect != null)
            {
                GameObject newParticleBurst = Instantiate(buildingCompleteEffect);
                newParticleBurst.transform.position = BuildingBehaviour.transform.position;
            }

            AppBuildingBehaviour.TapToFinishBuilding();
        }

        public void OnCTATap()
        {
            OnBuildingCellSelected();
        }
    }
}
