/*
 * Opens the cooking dialog for a cooking cell when it is tapped. Showing the dialog disables CTAs,
 * zooms the camera beside the cell, adds a pulse effect, and builds a CookingViewController from
 * the appliance's craft list, opening on the most recently used craft. The dismiss callback
 * reverses each of these steps, and OnDestroy also stops the pulse.
 */
using UnityEngine;

using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.CameraTools;
using Belsavel.InputHandling;
using Belsavel.CellBoard.NPCs;

namespace Belsavel.Game
{
    [RequireComponent(typeof(CookingCellBehaviour))]
    public class ShowCookingDialogOnSelected : MonoBehaviour
    {
        /// <summary>
        /// Offsets in world units applied along the camera's forward and right axes when zooming.
        /// </summary>
        const float kDistanceFromTargetForward = 5f;
        const float kDistanceFromTargetSide = 0.5f;

        CookingCellBehaviour _cookingCellBehaviour;
        CameraController _camController;
        Actions.GameActionZoomToPosition _zoomAction;

        #region MonoBehavior methods
        void Awake()
        {
            _cookingCellBehaviour = gameObject.GetRequiredComponent<CookingCellBehaviour>();

            _camController = Camera.main.GetComponent<CameraController>();
        }

        void OnDestroy()
        {
            StopPulseEffect();
        }
        #endregion

        void OnObjectTapEnded(TappableObject tappableObject)
        {
            // A tap that ended a hold does not open the dialog.
            if (tappableObject.IsHolding)
            {
                return;
            }

            ShowCookingDialogView();
        }

        public void ShowCookingDialogView()
        {
            CTABehaviour.DisableCTAs();

            ExecuteZoomAction();

            PlayPulseEffect();

            ApplianceType appType       = _cookingCellBehaviour.GetApplianceType();
            var          craftList      = ApplianceCraftList.Instance.GetCraftListForApplianceType(appType);
            // FindIndex returns -1 when no craft in the list has the most recent craft id.
            int          initialTabIndex = craftList.FindIndex(craftMsg => craftMsg.BaseCraft.craftId == _cookingCellBehaviour.MostRecentCraftId);

            var presentationStyle = Belsavel.UI.ViewPresentation.Immediate;
            // StartCraft and LearnCraft are handed over as callbacks, so choices made in the
            // dialog act on this cell's CookingCellBehaviour.
            var viewController = new CookingViewController(craftList, _cookingCellBehaviour.StartCraft, _cookingCellBehaviour.LearnCraft, OnCookingDialogDismiss, initialTabIndex, true);

            CookingViewController.Present(viewController, presentationStyle);
        }

        void OnCookingDialogDismiss()
        {
            CTABehaviour.EnableCTAs();

            UndoZoomAction();

            StopPulseEffect();
        }

        void PlayPulseEffect()
        {
            gameObject.AddComponent<CellPulseEffect>();
        }

        void StopPulseEffect()
        {
            // Attempting to remove the efffect while exiting the app can cause soft-locking.
            if (this != null && gameObject != null)
            {
                gameObject.RemoveComponent<CellPulseEffect>();
            }
        }

        void ExecuteZoomAction()
        {
            // The target is the focal point pulled 5 units back along the camera's forward and
            // shifted 0.5 units to its right, so the cell appears slightly off-centre.
            var targetPosition = _cookingCellBehaviour.FocalPoint - (_camController.transform.forward * kDistanceFromTargetForward);
            targetPosition += (_camController.transform.right * kDistanceFromTargetSide);
            _zoomAction = new Actions.GameActionZoomToPosition(targetPosition);
            _zoomAction.Execute();
        }

        void UndoZoomAction()
        {
            // Clearing the field makes undo run at most once per zoom.
            if (_zoomAction != null)
            {
                _zoomAction.Undo();
                _zoomAction = null;
            }
        }
    }
}
