using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.CellBoard 
{
	/// <summary>
	/// Item move view.
	/// This dialog view that lets player to move an item is controlled by this script.
	/// </summary>
	public class ItemMoveView : MonoBehaviour, IConfigurable<ItemMoveViewController>
	{
        #region Members
		ItemMoveViewController 	_controller;
		
		[SerializeField] private Button _buyButton;
		[SerializeField] private Button _rotateButton;
		
		public Vector2	screenPosition = new Vector2(0.0f, 0.0f);
        #endregion // Members


        #region IConfigurable implementation
		/// <summary>
		/// Positions the panel and sizes it for wall items before any button state is set.
		/// </summary>
		public void Configure(ItemMoveViewController controller)
		{
			_controller = controller;
			// The panel starts at its set screen position before the follow component moves it.
			gameObject.transform.position = screenPosition;
			
			// Wall, wall decoration and door items take 450 + 180 = 630 height instead of 450.
			if(_controller.IsWallItem())
			{
				MoveUpView();
			}
			else
			{
				ResetView();
			}
		}
        #endregion // IConfigurable implementation
		
		/// <summary>
		/// Turns the panel on or off and, if it has a canvas group, also blocks or allows input to
		/// match.
		/// </summary>
		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
			
			if(!gameObject.HasComponent<CanvasGroup>())
				return;
			
			gameObject.GetComponent<CanvasGroup>().interactable = active;
		}

		/// <summary>
		/// Refreshes buy and rotate from the item's current placement and rotation rules.
		/// </summary>
		public void VerifyEnabled()
		{
			BuyEnabled(_controller.IsBuyEnabled());
			_rotateButton.interactable = _controller.IsRotateEnabled();
		}
		
		/// <summary>
		/// Also called directly as the item moves, to track whether the spot is valid.
		/// </summary>
		public void BuyEnabled(bool isEnabled)
		{
			_buyButton.interactable = isEnabled;
		}
		
		#region Public Methods
		/// <summary>
		/// Raises the buy tapped event.
		/// Callback linked to the Pressed() action for the Buy/Replace Button
		/// </summary>
		public void BuyTapped()
		{
			_controller.BuyTapped();
		}

		/// <summary>
		/// Raises the rotate tapped event.
		/// Callback linked to the Pressed() action for the Rotate Button
		/// </summary>
		public void RotateTapped()
		{
			_controller.RotateTapped();
		}
		
		/// <summary>
		/// Raises the Cancel Tapped event.
		/// Callback linked to the Pressed() action for the Cancel Button
		/// </summary>
		public void CancelTapped()
		{
			_controller.CancelTapped();
		}
		#endregion // Public Methods
		
		/// <summary>
		/// Shared base size of the panel: 360 wide and 450 high, with 180 added for wall items.
		/// </summary>
		static float viewOrgWidth = 360.0f;
		static float viewOrgHeight = 450.0f;
		static float viewHeightOffset = 180.0f;
		private void MoveUpView()
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (viewOrgWidth, viewOrgHeight + viewHeightOffset);
		}
		
		/// <summary>
		/// Resizing in both branches resets a reused panel that was enlarged for a previous wall
		/// item.
		/// </summary>
		private void ResetView()
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (viewOrgWidth, viewOrgHeight);
		}
	}
}
