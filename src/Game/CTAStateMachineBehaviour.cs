/*
 * When an animator state is entered, adds a "CTA" child to the animator's object and shows the CTA
 * for ctaStateName, falling back to this behaviour's type name; on exit it hides that CTA.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Game {
	public class CTAStateMachineBehaviour : StateMachineBehaviour {
		
		public string ctaStateName = string.Empty;
		public Vector3 ctaOffset;
		
		CTABehaviour _cta;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if(string.IsNullOrEmpty(ctaStateName)) {
				ctaStateName = GetType().Name;
			}

			GameObject go = animator.transform.AddChild("CTA");
			_cta = go.GetOrAddComponent<CTABehaviour>();
			_cta.ShowCTAForState(ctaStateName);
			_cta.transform.localPosition = ctaOffset;
		}
		
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			if(_cta != null) {
				_cta.HideCTA();
			}
		}
	}
}
