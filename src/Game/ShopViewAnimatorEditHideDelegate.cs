/*
 * Adds an edit state to the animator show/hide delegate: BeginViewEdit fires the edit trigger only
 * outside the edit state and BeginViewIdle fires the idle trigger only inside it, so repeated
 * calls set no extra triggers.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class ShopViewAnimatorEditHideDelegate : AnimatorShowHideDelegate
    {

        public string EditStateName = "Edit";
        public string EditParameter = "EditMode";
        public string EditIdleParameter = "EditIdleMode";
        public string IdleHideStateName = "IdleHide";


        public void BeginViewEdit()
        {
            if (!Adapter.IsInState(EditStateName))
            {
                Adapter.SetTrigger(EditParameter);
            }

        }

        public void BeginViewIdle()
        {
            if (Adapter.IsInState(EditStateName))
            {
                Adapter.SetTrigger(EditIdleParameter);
            }
        }

        public bool IsInEditState()
        {
            return Adapter.IsInState(EditStateName);
        }
    }
}
