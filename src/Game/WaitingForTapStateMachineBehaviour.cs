/*
 * Shows a tappable call-to-action on the customer while this state runs. When tapped, it collects
 * loot for loot customers and sets the CustomerTapped bool so the animator can move on. The CTA
 * state name defaults to the class name, and for loot customers the item id is appended.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
	// Opens the CTA with a tap
	public class WaitingForTapStateMachineBehaviour : CustomerStateMachineBehaviour, ICTATap
	{
		private const string kCustomerTappedParameter = "CustomerTapped";

		public Vector3 ctaOffset;
		public string ctaStateName = string.Empty;

		private CTATappableBehaviour _cta;

		private Animator _animator;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(string.IsNullOrEmpty(ctaStateName))
			{
				// The default is written back into the field, so later entries reuse it.
				ctaStateName = GetType().Name;
			}

			var lootCustomerComponent = Customer.gameObject.GetComponent<LootCustomer>();
			var stateName = ctaStateName;
			if(lootCustomerComponent != null)
			{
				// load a different CTA per loot customer
				stateName = ctaStateName + "_" + lootCustomerComponent.customerItemId;
			}

			var child = animator.transform.AddChild("CTA");
			_cta = child.gameObject.GetOrAddComponent<CTATappableBehaviour>();
			_cta.ShowTappableCTAForState(stateName, animator.transform, this);
			_cta.transform.localPosition = ctaOffset;
			_animator = animator;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Uses the reference stored on entry, so this relies on OnStateEnter having run first.
			_cta.HideCTA();
		}
			
		public void OnCTATap()
		{
			// call the loot collect
			var lootCustomerComponent = Customer.gameObject.GetComponent<LootCustomer>();
			if(lootCustomerComponent != null)
			{
				lootCustomerComponent.CollectLoot(Customer.transform.position);
			}
			// The stored animator from entry is used because the tap callback gets none.
			_animator.SetBool(kCustomerTappedParameter, true);
		}
	}
}
