/*
 * Clears the animator's customer-at-cashier flag each time the state this behaviour is attached to
 * is entered.
 */
using UnityEngine;

public class ResetCashierToDefaultState : StateMachineBehaviour
{
	const	string	kCustomerArrived = "customerIsInFrontOfCashier";

	public	override	void	OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool(kCustomerArrived, false);
	}
}
